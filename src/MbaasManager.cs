/*
 * Reads and writes hero ranking records in the NCMB data store class "HeroData". GetHeroDataList
 * fetches the top 100 records ordered by TenseiCount and then Level, and its callback replaces the
 * static dataList. FindHeroData updates the record whose UserId matches, or creates one if there
 * is none. SendHeroData always creates a new record. Every request completes asynchronously, so
 * results are not available right after the call returns.
 */
using System.Collections.Generic;
using UnityEngine;
using NCMB;

/// <summary>
/// One ranking entry; each field matches a HeroData column of the same meaning.
/// </summary>
public class TourokuHeroData
{
    public int level;
    public int tenseiCount;
    public string heroName;
    public string userId;
}

public class MbaasManager
{
    /// <summary>
    /// Stays null until the first successful fetch, and keeps its previous contents when a fetch
    /// fails.
    /// </summary>
    public static List<TourokuHeroData> dataList;
    //GETリクエスト
    public static void GetHeroDataList()
    {
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("HeroData");
        // Ties in TenseiCount are broken by the higher Level.
        query.OrderByDescending("TenseiCount");
        query.AddDescendingOrder("Level");
        query.Limit = 100;//上位100件を取得

        query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            //データストアの検索が完了したときに呼ばれます
            if (e != null)
            {
                //検索失敗時の処理
            }
            else
            {
                // A fresh list is built on each success, so old entries are replaced rather than
                // added to.
                dataList = new List<TourokuHeroData>();
                //検索成功時の処理
                foreach (NCMBObject obj in objList)
                {
                    TourokuHeroData hData = new TourokuHeroData();
                    hData.heroName = System.Convert.ToString(obj["HeroName"]);
                    hData.level = System.Convert.ToInt32(obj["Level"]);
                    hData.tenseiCount = System.Convert.ToInt32(obj["TenseiCount"]);
                    hData.userId = System.Convert.ToString(obj["UserId"]);
                    dataList.Add(hData);
                }
            }
        });
    }


    //自分のスコアを検索する。存在しなかった場合新規登録。独自にPOST リクエスト
    public static void FindHeroData(TourokuHeroData d)
    {
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("HeroData");

        // Only the first matching record is used below, even when several share the UserId.
        query.WhereEqualTo("UserId", d.userId);

        query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            //データストアの検索が完了したときに呼ばれます
            if (e != null)
            {
                //検索失敗時の処理
            }
            else
            {
                //検索成功時の処理
                if(objList.Count == 0)
                {
                    NCMBObject heroData = new NCMBObject("HeroData");
                    heroData["HeroName"] = d.heroName;
                    heroData["Level"] = d.level;
                    heroData["TenseiCount"] = d.tenseiCount;
                    heroData["UserId"] = d.userId;
                    heroData.SaveAsync();
                }
                else
                {
                    // Only Level and TenseiCount are rewritten, so the stored HeroName stays as it
                    // was first saved.
                    objList[0]["Level"] = d.level;
                    objList[0]["TenseiCount"] = d.tenseiCount;
                    objList[0].SaveAsync();
                }
            }
        });
    }

    //送信処理 リクエストの通信は裏側で行われる
    public static void SendHeroData(TourokuHeroData d)
    {
        // DataCheck hands back the same object unchanged, so the record is built straight from the
        // input.
        d = DataCheck(d);
        //新しく新規スコアを作る処理
        NCMBObject heroData = new NCMBObject("HeroData");
        heroData["HeroName"] = d.heroName;
        heroData["Level"] = d.level;
        heroData["TenseiCount"] = d.tenseiCount;
        heroData["UserId"] = d.userId;
        heroData.SaveAsync();
    }

    /// <summary>
    /// Returns the input unchanged.
    /// </summary>
    private static TourokuHeroData DataCheck(TourokuHeroData d)
    {
        return d;
    }
}
