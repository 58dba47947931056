/// <summary>
/// Holds one ranking entry as read-only fields that only the constructor sets: rank, name, score,
/// objectid and username. The ranges that the constructor documentation gives for rank and name are
/// not checked here.
/// </summary>
public class RankingData
{
    public readonly int    rankNum ;
    public readonly string name    ;
    public readonly int    score   ;
    public readonly string objectid;
    public readonly string username;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="rankNum">順位(1～NCMB_RANKING_LIMIT_NUM_MAX)</param>
    /// <param name="name">登録名(英字8文字以内)</param>
    /// <param name="score">スコア</param>
    public RankingData( int rankNum, string name, int score, string objectid, string username )
    {
        this.rankNum  = rankNum  ;
        this.name     = name     ;
        this.score    = score    ;
        this.objectid = objectid ;
        this.username = username ;
    }

}
