/*
 * Runs a fight between two Boby objects in two stages. Star shows the object, starts the intro
 * animations and displays the player's stats, and two seconds later Game turns on both attack
 * animations. From then on Update plays the death trigger for whichever side reaches 0 hp and
 * stops the other side's attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class DadouManager : MonoBehaviour
{
    /// <summary>
    /// 1 during the intro, 2 once Game runs; Update acts only at 2.
    /// </summary>
    public int state;
    public int roundNum;

    public Boby enemy;
    public Boby player;
    public Text txt_1;
    public Text txt_player_hp;
    public Text txt_player_damage;
    public Text txt_enemy_hp;
    public Text txt_enemy_damage;

    // Update is called once per frame
    void Update()
    {
        if (state == 2)
        {
            // The player is checked first, so if both reach 0 hp only the player's death is shown.
            if (player.hp <= 0)
            {
                player.anim.SetTrigger("Siwang");
                enemy.anim.SetBool("Attack", false);
                return;
            }
            else if (enemy.hp <= 0)
            {
                enemy.anim.SetTrigger("Siwang");
                player.anim.SetBool("Attack", false);


            }

        }

    }

    public void Star()
    {
        gameObject.SetActive(true);
        enemy.anim.SetBool("Enemy", true);
        enemy.anim.SetTrigger("Star");
        player.anim.SetTrigger("Star");
        Invoke("Game", 2);

        state = 1;
        txt_player_damage.text = "攻击力" + player.damage;
        txt_player_hp.text = "生命值" + player.hp;
    }



public void Game()
    {
        txt_1.text = "战斗";
        enemy.anim.SetBool("Attack", true);
        player.anim.SetBool("Attack", true);
        state = 2;
    }
}
