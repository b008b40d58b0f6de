/*
 * Formats a digit string in groups of four digits with unit markers from kazuList, keeping at most
 * the top eight digits, and shows the result in goldText.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldTextObject : MonoBehaviour
{

    public Text goldText;


    
    static string[] kazuList = {"万", "億" , "兆" , "京",  "垓", "a", "b", "c", "d", "e", "f", "g"};



    public void SetGoldText(string amount)
    {

        goldText.text = DamageTextChanger(amount);


    }

    public void SetClose()
    {

        gameObject.SetActive(false);
    }

    public static string DamageTextChanger(string dText)
    {

        int max = dText.Length;

        // Strings of up to four digits stay unchanged. Five to eight digits put 万 before the last
        // four, so 12345 becomes 1万2345.
        if (max - 4 <= 0)
        {

        }
        else if (max - 8 <= 0)
        {
            string forText = dText.Substring(max - 4);

            string beforeText = dText.Substring(0, max - 4);

            dText = beforeText + "万" + forText;

        }
        else
        {

            int maxForMan = max - 8;

            string for8text = dText.Substring(0, 8);

            // For example, 123456789 gives maxForMan 1, kazuIndex 0 and hikazu 1, which produces
            // 1億2345万. Thirteen digits move both markers up one unit. Digits below the top eight
            // are dropped.
            int kazuIndex = (maxForMan - 1) / 4;

            int hikazu = maxForMan % 4;
            if (hikazu == 0)
            {

                hikazu = 4;
            }


            string for4text1 = for8text.Substring(hikazu, 4);
            string for4text2 = for8text.Substring(0, hikazu);

            string kazu1 = string.Empty;
            string kazu2 = string.Empty;

            try
            {


                kazu1 = kazuList[kazuIndex + 1];
                kazu2 = kazuList[kazuIndex];
            }
            catch (System.IndexOutOfRangeException)
            {

                // Lengths past the end of kazuList show ? for both units.
                kazu1 = "?";
                kazu2 = "?";
            }

            dText = for4text2 + kazu1 + for4text1 + kazu2;

        }

        return dText;

        


    }

}
