/*
 * A fighter with a health bar: Attack takes the enemy's damage off hp, and Update eases the shown
 * value hp_old toward hp each frame, filling img_hp with hp_old / hp_max.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class Boby : MonoBehaviour
{
    public int id;
    public float hp;
    public float hp_old;
    public float hp_max;
    public Image img_hp;

    public List<int> state;
    public float damage;
    public Boby enemy;

    public Animator anim;
    void Update()
    {
        if (hp_old != hp)
        {
            hp_old = Mathf.Lerp(hp_old, hp, Time.deltaTime);
            img_hp.fillAmount = hp_old / hp_max;
        }
    }
    public void Attack()
    {
        hp -= enemy.damage;
        SoundManager._in.Play("撞击");
    }
    public void Star()
    {
        gameObject.SetActive(true);
    }
    
}
