/*
 * Runs a magic attack that has a cooldown. PressMagicButton switches aiming on and off while the
 * magic is ready, and while aiming is on, Update calls Ray every frame to catch a left click on an
 * Enemy under the cursor. A hit starts the MagicAttack coroutine, places the magic object on the
 * enemy and starts a MAGICLIMIT-second countdown. Update ticks that countdown down on the button
 * label until isRayReady is set again. hitEnemy is shared state: Ray sets it and the coroutine
 * keeps reading it for every hit it deals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagicRay : MonoBehaviour
{
    private const float MAGICLIMIT = 100f;

    public LayerMask mask;
    [HideInInspector]
    public bool isRayReady;
    [HideInInspector]
    public bool isPressingButton;

    public GameObject magicButtonObject;
    public Text magicText;
    public GameObject magicButtonEffect;
    public Image buttonImage;

    public GameObject magicObject;

    private float timer;
    private Enemy hitEnemy;

    private void Awake()
    {
    }

    private void Update()
    {
        // isRayReady and timer start at their defaults (false and 0), so the first Update makes
        // the magic ready at once and shows the MAGIC label.
        if (!isRayReady)
        {
            timer -= Time.deltaTime;
            // The cast truncates the value, so right after a 100-second start the label reads 99
            // from the first frame.
            magicText.text = ((int)timer) + string.Empty;

            if (timer <= 0)
            {
                timer = 0;
                isRayReady = true;
                magicText.text = "MAGIC";
                buttonImage.color = new Color32(0xff, 0xff, 0xff, 0xff);
            }
        }

        if (isPressingButton)
        {
            Ray();
        }
    }

    void Ray()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Only the frame in which the left button goes down casts, so holding the button does
        // nothing more.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 120, mask);

            if (hit)
            {
                try
                {
                    hitEnemy = hit.collider.gameObject.GetComponent<Enemy>();
                }
                catch (System.NullReferenceException)
                {
                    return;
                }
                // GetComponent returns null rather than throwing when no Enemy is present, so a hit
                // on anything else leaves the magic aimed.
                if (hitEnemy == null) return;

                // The attack locks the magic and leaves aiming mode in the same frame, so a second
                // click cannot cast again until the countdown ends.
                isRayReady = false;
                isPressingButton = false;
                magicButtonEffect.SetActive(false);
                // Started by name; the coroutine reads hitEnemy as it runs, so it keeps targeting
                // the enemy chosen here.
                StartCoroutine("MagicAttack");
                SoundManager.Instance.PlaySE(8);
                Header.s_header.SetHeaderEnable(true);
                magicObject.transform.position = hitEnemy.transform.position;
                magicObject.transform.localScale = new Vector3(1,1,1);
                magicObject.SetActive(true);
                timer = MAGICLIMIT;
                magicText.text = ((int)timer) + string.Empty;
                buttonImage.color = new Color32(0x9b, 0x9b, 0x9b, 0xff);
                Hero.s_hero.touchPoint.WaitHero();
            }
        }
    }

    private IEnumerator MagicAttack()
    {
        yield return new WaitForSeconds(0.4f);
        CommonCanvas.ShakeDisplay();
        long damage = Hero.s_hero.AtkCalc(hitEnemy);
        // Example: AtkCalc returns 300 and luck is 10. 300 / 15 = 20 by integer division, 20 * (10
        // / 5f + 1) = 60, and adding 10 gives 70 per hit before the random factors.
        damage = (long)((damage / 15) * (Hero.s_hero.status.luck / 5f + 1)) + 10;
        // The hit count starts at 8 and gains one for each of up to 30 draws from 0 to 2 that does
        // not fall below speed. A speed of 2 or more always gives 8 hits, and a speed of 0 or less
        // gives 38.
        int kaisuu = 8;
        float speed = Hero.s_hero.status.speed;
        for(int i = 0; i < 30; i++)
        {
            float v = Random.Range(0f, 2);
            if(speed > v)
            {
                break;
            }
            kaisuu++;
        }

        for (int i = 0; i < kaisuu; i++)
        {
            long nowDamage = damage;
            if (damage <= 0)
            {
                // Truncation makes this fallback damage 0 or 1.
                nowDamage = (long)(1 * Random.Range(0.7f, 1.3f));
            }


            Vector3 enemyPos = hitEnemy.transform.position;
            Vector3 efeVec = new Vector3(enemyPos.x + Random.Range(-1f, 1), enemyPos.y + Random.Range(-0.1f, 0.1f), enemyPos.z);

            if (Hero.s_hero.CriCalc(hitEnemy))
            {
                // With luck 0 the critical factor is drawn from 1 to 2.
                float luck = (Hero.s_hero.status.luck / 30) + 1;
                nowDamage = (long)(nowDamage * Random.Range(luck, luck + 1));
                EffectCanvas.ShowCriDamageText(efeVec, nowDamage + string.Empty);
            }
            else
            {
                nowDamage = (long)(nowDamage * Random.Range(0.9f, 1.1f));
                EffectCanvas.ShowDamageText(efeVec, nowDamage + string.Empty);
            }
            hitEnemy.status.hp -= nowDamage;
            SoundManager.Instance.PlaySE(5);

            // The loop stops as soon as the enemy is found dead, before the next 0.12-second wait.
            if (Hero.s_hero.CheckDeathEnemy(hitEnemy))
            {
                break;
            }
            yield return new WaitForSeconds(0.12f);
        }

    }

    /// <summary>
    /// Does nothing while cooling down; otherwise each press toggles aiming mode on or off along
    /// with the button effect, the sound and the header state.
    /// </summary>
    public void PressMagicButton()
    {
        if (!isRayReady)
        {
            return;
        }


        if (isPressingButton)
        {
            magicButtonEffect.SetActive(false);
            isPressingButton = false;
            Hero.s_hero.touchPoint.WaitHero();
            SoundManager.Instance.PlaySE(1);
            Header.s_header.SetHeaderEnable(true);
        }
        else
        {
            magicButtonEffect.SetActive(true);
            isPressingButton = true;
            CommonCanvas.isSomeThingPanelOpen = true;
            SoundManager.Instance.PlaySE(7);
            Header.s_header.SetHeaderEnable(false);
        }
    }
}
