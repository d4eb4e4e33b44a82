/*
 * Shows a prompt whose title depends on id, and on confirm either calls ym.OnGuyon1 or adds the
 * number in the title to a GameManager total before hiding. For ids 1 and 2, state reports the
 * outcome to whoever polls it: 0 while open, 1 after confirm, 2 after cancel.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class Diaopai : MonoBehaviour
{
    public YonrenScManager ym;
    public UnityEngine.UI.Dropdown dd;
    public UnityEngine.UI.Text title;
    public int id;
    public int state;
    public void Star(int _id, string _txt = "")
    {
        gameObject.SetActive(true);
        state = 0;
        id = _id;
        if (id == 0)
        {
            title.text = "调派至";
        }
        else
        {
            title.text = _txt + "给哪个地区";
        }
    }
    public void BtnDown()
    {
        if (id == 0)
        {
            ym.OnGuyon1();
        }
        else if (id == 1)
        {
            // Keeps only the digits; the suffix Star appends has none, so they come from _txt,
            // e.g. _txt "300" adds 300.
            string digits = Regex.Replace(title.text, "[^0-9]+", "");
            GameManager._instance.kladd += int.Parse(digits);
            state =  1;
        }
        else if (id == 2)
        {
            string digits = Regex.Replace(title.text, "[^0-9]+", "");
            GameManager._instance.rladd += int.Parse(digits);
            state = 1;
        }
        gameObject.SetActive(false);
    }
    public void OFF()
    {
        gameObject.SetActive(false);
        if(id == 1 || id == 2)
        {
            state = 2;
        }
    }
}
