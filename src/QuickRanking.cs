/*
 * Keeps scores in the backend class "Ranking" through one shared instance. SaveRanking adds a
 * record, FetchRanking replaces the kept list with the top scores for GetRankingByText, and
 * FetchPlayerCount stores the record count in PlayerCount. Each fetch keeps its result and calls
 * its callback only on success, so after a failed fetch the text and count still show the last
 * successful fetch.
 */
using System.Collections.Generic;
using NCMB;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The score ranking on the backend class "Ranking". FetchRanking keeps the top entries for
/// GetRankingByText, and FetchPlayerCount keeps the number of records in PlayerCount.
/// </summary>
public class QuickRanking
{
    /// <summary>
    /// The top list holds at most this many entries.
    /// </summary>
    private const int NCMB_RANKING_LIMIT_NUM_MAX = 10;

    private static QuickRanking instance;

    public static QuickRanking Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new QuickRanking();
            }
            return instance;
        }
    }

    /// <summary>
    /// Empty until the first successful fetch, so GetRankingByText gives an empty string before
    /// then.
    /// </summary>
    private List<RankingData> rankingList = new List<RankingData>();

    public int PlayerCount { get; private set; }

    public void SaveRanking(string name, int score, string userName, UnityAction callback)
    {
        NCMBObject obj = new NCMBObject("Ranking");
        obj["Name"] = name;
        obj["Score"] = score;
        obj["userName"] = userName;
        // The callback runs only on success; an error is just logged, so the caller never hears of
        // it.
        obj.SaveAsync((NCMBException e) =>
        {
            if (e != null)
            {
                Debug.Log(e.ErrorCode + ": " + e.ErrorMessage);
            }
            else if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Keeps the top entries, highest score first, ranked from 1.
    /// </summary>
    public void FetchRanking(UnityAction callback)
    {
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("Ranking");
        query.OrderByDescending("Score");
        query.Limit = NCMB_RANKING_LIMIT_NUM_MAX;
        query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            if (e != null)
            {
                Debug.Log(e.ErrorCode + ": " + e.ErrorMessage);
                return;
            }
            // A fresh list replaces the old one, so repeated fetches do not pile up entries.
            rankingList = new List<RankingData>();
            foreach (NCMBObject obj in objList)
            {
                // Rank is the position in the descending result, so equal scores still get
                // different ranks. Convert.ToInt32 accepts a score that comes back as a long,
                // which a plain int cast would not.
                rankingList.Add(new RankingData(rankingList.Count + 1, (string)obj["Name"], System.Convert.ToInt32(obj["Score"]), obj.ObjectId, (string)obj["userName"]));
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    public string GetRankingByText()
    {
        string text = string.Empty;
        foreach (RankingData data in rankingList)
        {
            // For example, rank 1, name x and score 120 give the line "1. x 120".
            text += data.rankNum + ". " + data.name + " " + data.score + "\n";
        }
        return text;
    }

    public void FetchPlayerCount(UnityAction callback)
    {
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("Ranking");
        // Counts every record, so a player who saved three scores counts three times.
        query.CountAsync((int count, NCMBException e) =>
        {
            if (e != null)
            {
                Debug.Log(e.ErrorCode + ": " + e.ErrorMessage);
                return;
            }
            PlayerCount = count;
            if (callback != null)
            {
                callback();
            }
        });
    }
}
