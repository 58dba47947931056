/*
 * Keeps one login object alive across scenes. It signs the device in to the NCMB backend and
 * mirrors ten medal flags and three item stock counts from the user's record. When no user name
 * has been saved yet, Start runs the registration coroutine. That coroutine creates a user with a
 * random name and password, seeds the stock and medal fields, and saves the credentials and object
 * id in PlayerPrefs. On later launches Start logs in with the saved credentials. A successful
 * login starts two queries that look up the record by the saved object id and fill the medal
 * images and the public stock ints from their callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using NCMB;
using UnityEngine.UI;

public class AutoLoginScript : MonoBehaviour
{
    /// <summary>
    /// Each medal image is hidden in Start and is shown later only when the matching boolean field
    /// on the backend record is true.
    /// </summary>
    public Image Medal_1;
    public Image Medal_2;
    public Image Medal_3;
    public Image Medal_4;
    public Image Medal_5;
    public Image Medal_6;
    public Image Medal_7;
    public Image Medal_8;
    public Image Medal_9;
    public Image Medal_10;

    /// <summary>
    /// These are filled from the record's stock fields by ItemStockCatch and keep their defaults
    /// until that query's callback runs.
    /// </summary>
    public int TSS;
    public int DDS;
    public int FDS;

    /// <summary>
    /// Holds the single live instance; any later copy created by a scene load destroys itself in
    /// Awake.
    /// </summary>
    public static AutoLoginScript Instance;

    public void Awake()
    {
        // A second instance returns before touching Instance or the medal objects, so the first
        // instance and its medal objects stay in place.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;

            // The medal objects are kept across scene loads together with this component, so the
            // Image references held here stay usable after a scene change.
            DontDestroyOnLoad(GameObject.Find("Medal_1"));
            DontDestroyOnLoad(GameObject.Find("Medal_2"));
            DontDestroyOnLoad(GameObject.Find("Medal_3"));
            DontDestroyOnLoad(GameObject.Find("Medal_4"));
            DontDestroyOnLoad(GameObject.Find("Medal_5"));
            DontDestroyOnLoad(GameObject.Find("Medal_6"));
            DontDestroyOnLoad(GameObject.Find("Medal_7"));
            DontDestroyOnLoad(GameObject.Find("Medal_8"));
            DontDestroyOnLoad(GameObject.Find("Medal_9"));
            DontDestroyOnLoad(GameObject.Find("Medal_10"));
        }
    }

    // ユーザーネーム・パスワード用文字
    private const string letters = "abcdefghijklmnopqrstuvwxyz1234567890";

    /// <summary>
    /// This is the starting stock written to each new user's record; ItemStockCatch later reads the
    /// same field names back.
    /// </summary>
    private const int TimeStopperStock = 14;			// タイムストッパーの初期在庫数
    private const int DirectPredictionStock = 14;      // 直感予知の初期在庫数
    private const int FingerPredictionStock = 14;      // 指さし予知の初期在庫数

    /// <summary>
    /// Both keys are read in Start and written only after a successful sign-up, so a missing saved
    /// name is what sends Start into registration.
    /// </summary>
    private const string userNameKey = "_user_name_";   // ユーザ名のキーはプロジェクト間の共有しなければならないので
    private const string passwordKey = "_pass_word_";

    /// <summary>
    /// The object id saved at sign-up is the only filter used by both backend queries.
    /// </summary>
    private const string objectIdKey = "objectId";
    /// <summary>
    /// These are the initial medal values for a new record, and all ten start as not earned.
    /// </summary>
    private const bool Medal1 = false;
	private const bool Medal2 = false;
	private const bool Medal3 = false;
	private const bool Medal4 = false;
	private const bool Medal5 = false;
	private const bool Medal6 = false;
	private const bool Medal7 = false;
	private const bool Medal8 = false;
	private const bool Medal9 = false;
	private const bool Medal10 = false;

    System.Collections.IEnumerator Start()
    {
        // ゲーム開始時に入手したメダルを収納する
        Medal_1.enabled = false;
        Medal_2.enabled = false;
        Medal_3.enabled = false;
        Medal_4.enabled = false;
        Medal_5.enabled = false;
        Medal_6.enabled = false;
        Medal_7.enabled = false;
        Medal_8.enabled = false;
        Medal_9.enabled = false;
        Medal_10.enabled = false;

		string userName = PlayerPrefs.GetString(userNameKey, string.Empty);
		string password = PlayerPrefs.GetString(passwordKey, string.Empty);


		// The login branch runs only when the SDK has no current user. Neither branch loads medals
		// after registration, so on a first launch all ten medals stay hidden.
		if (userName == string.Empty)
        {
            Debug.Log("No User Info on Unity");
            yield return StartCoroutine(userRegistrationCoroutine());
        }
		else if (NCMBUser.CurrentUser == null)
        {
            yield return StartCoroutine(loginCoroutine(userName, password));
        }
	}

	void Update()
    {
        
    }

    // --------------------------------------------------
    /// ユーザーネーム・パスワード用のランダム文字列を作る
    private string genRandomString(uint strLength)
    {
        // Builds the string one character per loop pass: four random bytes become an unsigned int,
        // and its remainder modulo the 36-character alphabet picks the letter. For example, a
        // value of 40 gives 40 % 36 = 4, which is 'e'. A length of 0 returns an empty string.
        string randomString = string.Empty;

        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            byte[] buffer = new byte[4];
            for (int index = 0; index < strLength; index++)
            {
                rng.GetBytes(buffer);
                uint value = System.BitConverter.ToUInt32(buffer, 0);
                char c = letters[(int)(value % (uint)letters.Length)];
                randomString += c;
            }
        }

        return randomString;
    }

    /// NCMBユーザー登録
    private System.Collections.IEnumerator userRegistrationCoroutine()
    {
        // Stock and medal fields are added once before the loop, so every retry signs up the same
        // field set with only the user name changed.
        NCMBUser user = new NCMBUser();

        // Userにパスワードを登録する
        string password = genRandomString(16);
        user.Password = password;

		user.Add("TSStock", TimeStopperStock);
		user.Add("DDStock", DirectPredictionStock);
		user.Add("FDStock", FingerPredictionStock);

		user.Add("Medal1", Medal1);
		user.Add("Medal2", Medal2);
		user.Add("Medal3", Medal3);
		user.Add("Medal4", Medal4);
		user.Add("Medal5", Medal5);
		user.Add("Medal6", Medal6);
		user.Add("Medal7", Medal7);
		user.Add("Medal8", Medal8);
		user.Add("Medal9", Medal9);
		user.Add("Medal10", Medal10);

		// まだ成功してないから、ループする
		bool isSuccess = false;

        // Every failed attempt, whether a duplicate name or another error, leaves isSuccess false,
        // so the loop tries again with a fresh 16-character name; only a successful sign-up ends
        // it.
        while (!isSuccess)
        {
            bool isConnecting = true;

            // userNameにランダム文字列を生成
            user.UserName = genRandomString(16);

            // 会員登録
            user.SignUpAsync(e =>
            {
                // Non-duplicate errors are only logged, and duplicate-name errors pass silently;
                // either way the outer loop retries.
                if (e != null)
                {
                    //重複エラーの場合は再試行する
                    if (e.ErrorCode != NCMBException.DUPPLICATION_ERROR)
                    {
                        Debug.Log("Failed to registerate: " + e.ErrorMessage);
                    }
                }
                else
                {
                    // Credentials and the object id are saved only on success, so the next launch
                    // logs in instead of registering again.
                    isSuccess = true;

                    Debug.Log("Succeeded to registrate");

                    //プレイヤー設定を保持しておく
                    PlayerPrefs.SetString(userNameKey, user.UserName);
                    PlayerPrefs.SetString(passwordKey, password);
					PlayerPrefs.SetString(objectIdKey, user.ObjectId);
				}

                // The flag is cleared on both paths so that the WaitWhile below always releases
                // the coroutine, either for the next attempt or to finish.
                isConnecting = false;
            });

            // Suspends the coroutine until the sign-up callback has run, keeping attempts strictly
            // one at a time.
            yield return new WaitWhile(() => isConnecting);
        }
    }

    // ユーザーのログイン
    private System.Collections.IEnumerator loginCoroutine(string userName, string password)
    {
        //NCMBのメソッドはstaticなので一度ログアウトする
        NCMBUser.LogOutAsync();

        // Uses the same wait pattern as registration: the callback clears this flag on success or
        // failure.
        bool isConnecting = true;

        NCMBUser.LogInAsync(userName, password, e =>
        {
            if (e != null)
            {
                Debug.Log("Failed to login: " + e.ErrorMessage);
            }
            else
            {
                Debug.Log("Succeeded to login");
                // Both queries start here without waiting for each other, and their callbacks fill
                // the medal images and the stock fields independently.
                MedalTrueFalse();
                ItemStockCatch();
            }

            isConnecting = false;
        });

        yield return new WaitWhile(() => isConnecting);
    }


    // データストアの情報を表示する
    public void ItemStockCatch(UnityEngine.Events.UnityAction callback = null)
    {
        // Looks up the user record whose objectId matches the saved one. Each returned object
        // overwrites the three stock fields, so with several matches the last one wins, and with
        // none the fields keep their values.
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("user");
		query.WhereEqualTo("objectId", PlayerPrefs.GetString(objectIdKey));
        query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            if (e != null)
            {
                //検索失敗時の処理
                Debug.Log("Failed to load the item stocks: " + e.ErrorMessage);
            }
            else
            {

				foreach (NCMBObject obj in objList)
				{
					// ここで指定したフィールドの値を変数に代入する
					TSS = System.Convert.ToInt32(obj["TSStock"]);
					DDS = System.Convert.ToInt32(obj["DDStock"]);
					FDS = System.Convert.ToInt32(obj["FDStock"]);
				}
			}
        });
    }
    // -------------------------------------------------表示する
    public void MedalTrueFalse(UnityEngine.Events.UnityAction callback = null)
    {

        // Uses the same lookup as ItemStockCatch. For each matching record, every medal image is
        // enabled exactly when its field is true; with no match, the images stay as Start left
        // them.
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("user");
        query.WhereEqualTo("objectId", PlayerPrefs.GetString(objectIdKey));
        query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            if (e != null)
            {
                //検索失敗時の処理
                Debug.Log("Failed to load the medals: " + e.ErrorMessage);
            }
            else
            {

                foreach (NCMBObject obj in objList)
                {
                    // ここで指定したフィールドの値を変数に代入(True or False)する
                    if ((bool)obj["Medal1"] == true)
                        Medal_1.enabled = true;
                    else
                        Medal_1.enabled = false;

                    if ((bool)obj["Medal2"] == true)
                        Medal_2.enabled = true;
                    else
                        Medal_2.enabled = false;

                    if ((bool)obj["Medal3"] == true)
                        Medal_3.enabled = true;
                    else
                        Medal_3.enabled = false;

                    if ((bool)obj["Medal4"] == true)
                        Medal_4.enabled = true;
                    else
                        Medal_4.enabled = false;

                    if ((bool)obj["Medal5"] == true)
                        Medal_5.enabled = true;
                    else
                        Medal_5.enabled = false;

                    if ((bool)obj["Medal6"] == true)
                        Medal_6.enabled = true;
                    else
                        Medal_6.enabled = false;

                    if ((bool)obj["Medal7"] == true)
                        Medal_7.enabled = true;
                    else
                        Medal_7.enabled = false;

                    if ((bool)obj["Medal8"] == true)
                        Medal_8.enabled = true;
                    else
                        Medal_8.enabled = false;

                    if ((bool)obj["Medal9"] == true)
                        Medal_9.enabled = true;
                    else
                        Medal_9.enabled = false;

                    if ((bool)obj["Medal10"] == true)
                        Medal_10.enabled = true;
                    else
                        Medal_10.enabled = false;

                }
        
			}
        });
    }
}
