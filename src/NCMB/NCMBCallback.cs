using System.Collections.Generic;

namespace NCMB{
	/// <summary>
	/// Callback
	/// </summary>
	/// <param name="error">エラー</param>
	public delegate void NCMBCallback(NCMBException error);

	/// <summary>
	/// Count callback
	/// </summary>
	/// <param name="count">件数</param>
	/// <param name="error">エラー</param>
	public delegate void NCMBCountCallback(int count, NCMBException error);

	/// <summary>
	/// Get token callback
	/// </summary>
	/// <param name="token">トークン</param>
	/// <param name="error">エラー</param>
	public delegate void NCMBGetTokenCallback(string token,  NCMBException error);

	/// <summary>
	/// Query callback
	/// </summary>
	/// <param name="objects">検索結果</param>
	/// <param name="error">エラー</param>
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

	/// <summary>
	/// Get callback
	/// </summary>
	/// <param name="obj">取得した</param>
	/// <param name="error">エラー</param>
	public delegate void NCMBGetCallback<T>(T obj, NCMBException error);

	/// <summary>
	/// Get file callback
	/// </summary>
	/// <param name="data">ファイルデータ</param>
	/// <param name="error">エラー</param>
	public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);

	/// <summary>
	/// Execute script callback
	/// </summary>
	/// <param name="data">データ</param>
	/// <param name="error">エラー</param>
	public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);
}
