/*
 * Runs a three-round tilt-and-touch game. Each round, the CountDown coroutine picks a target tilt
 * direction and a finger count. Update then reads the accelerometer and touches every frame and
 * judges a hit or a timeout, and GameCount scores the round and switches between the guide, wait
 * and result canvases. Fields carry the target bounds, last touch, lucky bonuses and remaining
 * time from the pickers through Update into the scoring helpers. Optional items charge a stock on
 * AutoLoginScript.Instance and the NCMB user to add time or reveal one target early.
 * Time.timeScale is 0 while a result shows and set back to 1 when play resumes.
 */
using NCMB;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using UnityEngine.UI;


public class GamePlayScript : MonoBehaviour
{
    public Canvas GamePlayGuideCanvas; //最初のキャンバス、ガイドキャンバス
    public Button ButtonPlayStart; //GameStartボタン

    /// <summary>
    /// Shows remaining time as time / 5 once under five seconds, and is set back to 1 when each
    /// countdown starts.
    /// </summary>
    public Slider SliderTimer; //プレイ時間表示

    /// <summary>
    /// Shown between rounds one and two and between two and three; while it is on, Update's
    /// `!GamePlayWaitCanvas.enabled` check keeps a timeout from scoring twice.
    /// </summary>
    public Canvas GamePlayWaitCanvas; //間のキャンバス、待機キャンバス
    public Button ButtonNextPlayStart; //次のプレイを始めるボタン

    public Text TextChallangeCount; //何周目か表示
    public Text TextScore; //スコア表示、出力
    public Text TextJudge; //OKかNGか表示

    public Canvas GamePlayResultCanvas; //最後のキャンバス、リザルトキャンバス
    public Button ButtonBackToTop; //最初に戻るボタン

    public Text Text1stScore; //何周目かのスコア表示
    public Text Text2ndScore; //何周目かのスコア表示
    public Text Text3rdScore; //何周目かのスコア表示

    public Text TextTotalScore; //合計スコア

    public Text TextTimePoint; //ポイント表示
    public Text TextPositionPoint; //ポイント表示
    public Text TextSexyPoint; //ポイント表示
    public Text TextLuckyPoint; //ポイント表示

    public Text Text3rdTimePoint;
    public Text Text3rdPositionPoint;
    public Text Text3rdSexyPoint;
    public Text Text3rdLuckyPoint;

    public Text TextPlayCounter; //ゲームの回数を表示
    public Text TextDirection; //方向とかを表示
    public Text TextFingers; //方向とかを表示

    //ここからが、端末の振る方向等をどうやって、求めるのかの設定→端末から受けとった加速度データを格納する入れ物
    private Vector3 acceleration;

    //ここからが端末の方向
    public double AnsDirection_x = 0.0;
    public double AnsDirection_y = 0.0;
    /// <summary>
    /// Absolute gap between AnsDirection_z and the latest z reading, refreshed every judged frame
    /// and read by PositionPointCal when a round is scored.
    /// </summary>
    double PosCalData = 0.0; //ポストポイントを計算するためのデータ入れ場所

    //画面で指示する方向の範囲を指定するためのパラメータ
    public double AnsDirection_z = -0.67;
    /// <summary>
    /// Target bounds in Input.acceleration units (g), written only by GameSystemOdaiDirection.
    /// Equal min and max on one axis turn that axis into a one-sided threshold in Update.
    /// </summary>
    public double AnsDirection_x_min;
    public double AnsDirection_x_max;
    public double AnsDirection_y_min;
    public double AnsDirection_y_max;

    //タッチされるタッチ位置を入れる
    double SexyFinger_x = 0;
    double SexyFinger_y = 0;

    //真ん中にあるかどうか判定するのに必要な値
    int DisplayHeight;
    int DisplayWidth;

    //ラッキーポイントを求めるのに必要な
    int lucky_dir = 0;
    int lucky_fin = 0;
    double sexy_p = 0.0;
    double pos_p = 0.0;

    /// <summary>
    /// Indexed by the same random number that selects the bounds in GameSystemOdaiDirection.
    /// </summary>
    string[] Direction = { "↑", "↗", "→", "↘", "↓", "↙", "←", "↖" }; //上記の方向を示す表示
    /// <summary>
    /// Index 0 to 4 maps to 1 to 5 fingers; Update compares this number, as shown text, with
    /// Input.touchCount.
    /// </summary>
    int[] Fingers = { 1, 2, 3, 4, 5 }; //指の表示

    //色んなチャレンジを入れる箱
    int gamecount = 0; //ゲームを何回やったか表示する変数
    /// <summary>
    /// Seconds left, counted down by Update whenever the guide canvas is hidden, so the 3-2-1
    /// countdown uses the first three. From 8 about 5 remain, and the slider and the score both
    /// treat 5 as full. ChangeTimeStopperUse reloads it to 8, or to 11 with the item.
    /// </summary>
    private float time = 8.0f; // 制限時間(XPS限界プレイ回能）を設定可能
    /// <summary>
    /// Per-round score: capped seconds times 100 plus position, sexy and lucky points.
    /// </summary>
    private float FirstScore = 0.0f;
    private float SecondScore = 0.0f;
    private float ThirdScore = 0.0f;

    /// <summary>
    /// Sum of the three round scores, each truncated to int; set only in the third round and sent
    /// by ScoreAndBack.
    /// </summary>
    private int TotalScore = 0;

    /// <summary>
    /// Set true on a hit and false on timeout; SexyPointCal and PositionPointCal return 0 while it
    /// is false, so it must be set before GameCount runs.
    /// </summary>
    private bool OKFlg = false;

    /// <summary>
    /// Read once when the component is created; item stocks and medal flags are read from and
    /// written to this user.
    /// </summary>
    public NCMBUser CU = NCMBUser.CurrentUser; //ゲームに参加しているユーザの情

    public int minus = -1;


    //デフォルトに戻ってきたときに、入力した名前を元に、戻すためのパラメータ
    public InputField IF;


    /// <summary>
    /// Start disables any toggle whose stock is 0 or less; CountDown reads isOn to decide which
    /// item a round uses.
    /// </summary>
    public Toggle ToggleTimeStopper;
    public Toggle ToggleDirectPrediction;
    public Toggle ToggleFingerPrediction;

    public Image ImageTimeStopper;
    public Image ImageDirectPrediction;
    public Image ImageFingerPrediction;


    /// <summary>
    /// Sprites shown when an item is switched on; the Not* set below is shown when it is off.
    /// </summary>
    public Sprite ITS;
    public Sprite IDP;
    public Sprite IFP;

    public Sprite NotITS;
    public Sprite NotIDP;
    public Sprite NotIFP;

    public Text TextTimeStopperStock;
    public Text TextDirectPredicationStock;
    public Text TextFingerPredictionStock;

    public Button ButtonBack;

    public AudioSource sound321;
    public AudioSource soundOK;
    public AudioSource soundNG;

    // Use this for initialization
    void Start()
    {
        // Store the screen center once; the sexy point measures touch distance from it.
        DisplayHeight = Screen.height / 2;
        DisplayWidth = Screen.width / 2;

        gamecount = 0;
        GamePlayGuideCanvas.enabled = true;
        GamePlayWaitCanvas.enabled = false;
        GamePlayResultCanvas.enabled = false;

        TextDirection.text = string.Empty;
        TextFingers.text = string.Empty;

        // Stock labels show localized item names with counts kept on AutoLoginScript.Instance.
        TextTimeStopperStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Timestopper) + " : " + AutoLoginScript.Instance.TSS.ToString();
        TextDirectPredicationStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Directionprediction) + " : " + AutoLoginScript.Instance.DDS.ToString();
        TextFingerPredictionStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Fingerprediction) + " : " + AutoLoginScript.Instance.FDS.ToString();


        // Stocks come from the user object; a toggle with none left is made non-interactive,
        // though its isOn is not changed here.
        if (Convert.ToInt32(CU["TSStock"]) <= 0)
        {
            ToggleTimeStopper.enabled = false;
        }

        if (Convert.ToInt32(CU["DDStock"]) <= 0)
        {
            ToggleDirectPrediction.enabled = false;
        }

        if (Convert.ToInt32(CU["FDStock"]) <= 0)
        {
            ToggleFingerPrediction.enabled = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Escape (the Android back key) leaves for the title at any time, including mid-round.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PushBackButton();
        }


        // Timing and judging run only while the guide is hidden. During the wait and result
        // canvases timeScale is 0, so deltaTime is 0 and time does not move.
        if (!GamePlayGuideCanvas.enabled)
        {
            // 経過時間を差し引く
            time -= 1.0f * Time.deltaTime;

            // The slider stays full above 5 seconds, so it holds still during the countdown; e.g.
            // 2.5 seconds left shows 0.5.
            if (time < 5.0f)
            {
                SliderTimer.value = time / 5.0f;
            }

            // Timeout: NG is written and all bonuses cleared. The NG in TextFingers also keeps the
            // judging below from matching this frame, since it can never equal a touch count.
            if (time < 0.0f)
            {
                TextDirection.text = "NG";
                TextFingers.text = "NG";
                TextJudge.text = "NG!!";

                soundNG.Play();
                sexy_p = 0.0;
                pos_p = 0.0;
                lucky_dir = 0;
                lucky_fin = 0;
                OKFlg = false;

                // Scoring happens once. Setting time to exactly 0 stops this branch from firing on
                // later frames, and the round's time points become 0.
                if (!GamePlayWaitCanvas.enabled)
                {
                    time = 0.0f;

                    GameCount();
                }

            }

            //指示された方向に振れたかどうか判定→端末の加速度を取って判定しています。
            acceleration = Input.acceleration;
            // Readings are rounded to two decimals, so the bound checks work in steps of 0.01.
            double x = Math.Round(acceleration.x, 2);
            double y = Math.Round(acceleration.y, 2);
            double z = Math.Round(acceleration.z, 2);

            //タッチされているポイントを取って、判定していきます。
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Vector2 touchpos = Input.touches[i].position;

                SexyFinger_x = touchpos.x;
                SexyFinger_y = touchpos.y;
            }

            //上記の方向に示したとおりに動いているかの判定をしているところです。
            //正解の単純な方向におかれているかのみ判定してます。

            //PosPointを算出するために、使う計算
            PosCalData = Math.Abs(AnsDirection_z - z);

            // Equal x bounds mark a sideways target and equal y bounds an up/down target: that axis
            // must reach past the bound on its side. Anything else is a diagonal box.
            if (AnsDirection_x_min == AnsDirection_x_max) //横の場合、
            {
                // Comparing with the shown text means an empty, OK or NG label can never equal a
                // touch count, which keeps a finished round from being judged again.
                if (TextFingers.text == Input.touchCount.ToString()) //指数が正しかったら→指数が合っていたら
                {
                    // The bound's sign picks the side: x_min 0.625 needs x of at least 0.625, and
                    // -0.625 needs x of at most -0.625; y must also lie in its range, e.g. -0.375
                    // to 0.375.
                    if ((0 < AnsDirection_x_min && AnsDirection_x_min <= x) || (AnsDirection_x_min < 0 && x <= AnsDirection_x_min))
                    {
                        if (AnsDirection_y_min <= y && y <= AnsDirection_y_max)
                        {
                            TextDirection.text = "OK";
                            TextFingers.text = "OK";
                            TextJudge.text = "OK!!";

                            // OKFlg is set before GameCount because the point calculations inside
                            // it read the flag.
                            OKFlg = true;
                            soundOK.Play();
                            GameCount();
                        }
                    }
                }
            }
            else if (AnsDirection_y_min == AnsDirection_y_max) //上下の場合
            {
                if (TextFingers.text == Input.touchCount.ToString()) //指数が正解だったら、
                {
                    if (AnsDirection_x_min <= x && x <= AnsDirection_x_max)
                    {
                        // The up/down case mirrors the sideways one on y: y_min 0.625 needs y of
                        // at least 0.625 while x stays between -0.375 and 0.375.
                        if ((0 < AnsDirection_y_min && AnsDirection_y_min <= y) || (AnsDirection_y_min < 0 && y <= AnsDirection_y_min))
                        {
                            TextDirection.text = "OK";
                            TextFingers.text = "OK";
                            TextJudge.text = "OK!!";

                            OKFlg = true;
                            soundOK.Play();
                            GameCount();
                        }
                    }
                }
            }
            else
            {
                if (TextFingers.text == Input.touchCount.ToString()) //指数が正解だったら、
                {
                    // Diagonal targets are inclusive boxes on both axes, e.g. x and y each between
                    // -0.625 and -0.375.
                    if (AnsDirection_x_min <= x && x <= AnsDirection_x_max)
                    {
                        if (AnsDirection_y_min <= y && y <= AnsDirection_y_max)
                        {
                            TextDirection.text = "OK";
                            TextFingers.text = "OK";
                            TextJudge.text = "OK!!";

                            OKFlg = true;
                            soundOK.Play();
                            GameCount();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Besides swapping the sprite, this reloads the round clock to 11 or 8 seconds, which is why
    /// NextGameStart calls it before each later round.
    /// </summary>
    public void ChangeTimeStopperUse() //持ち時間変更スイッチ
    {
        if (ToggleTimeStopper.isOn)
        {
            ImageTimeStopper.sprite = ITS;
            time = 11.0f;
        }
        else
        {
            ImageTimeStopper.sprite = NotITS;
            time = 8.0f;
        }
    }

    /// <summary>
    /// Only the sprite changes here; the prediction effect comes from CountDown reading isOn.
    /// </summary>
    public void ChangeDirectPredictionUse() //方角の変更
    {
        if (ToggleDirectPrediction.isOn)
        {
            ImageDirectPrediction.sprite = IDP;
        }
        else
        {
            ImageDirectPrediction.sprite = NotIDP;
        }
    }

    /// <summary>
    /// Sprite swap only; CountDown checks isOn when the round starts.
    /// </summary>
    public void ChangeFingerPredictionUse() //指数変更
    {
        if (ToggleFingerPrediction.isOn)
        {
            ImageFingerPrediction.sprite = IFP;
        }
        else
        {
            ImageFingerPrediction.sprite = NotIFP;
        }
    }

    /// <summary>
    /// Bound to the start button: hiding the guide canvas lets Update start the clock, and the
    /// round number rises here.
    /// </summary>
    public void GameSart()
    {
        GamePlayGuideCanvas.enabled = false;
        gamecount = gamecount + 1;

        TextDirection.text = string.Empty;
        TextFingers.text = string.Empty;

        // StartCoroutine runs CountDown up to its first yield at once, so any item stock is
        // already charged before the labels below are rebuilt.
        StartCoroutine("CountDown");
        // Timeのタイムスケールを「1」に変更して、時間の停止を解除させます。
        Time.timeScale = 1f;

        TextPlayCounter.text = gamecount.ToString() + "/3";


        AutoLoginScript.Instance.ItemStockCatch(null);

        TextTimeStopperStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Timestopper) + AutoLoginScript.Instance.TSS.ToString();
        TextDirectPredicationStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Directionprediction) + AutoLoginScript.Instance.DDS.ToString();
        TextFingerPredictionStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Fingerprediction) + AutoLoginScript.Instance.FDS.ToString();
    }

    /// <summary>
    /// Returns from the wait canvas to the guide canvas for the next round; timeScale stays 0 until
    /// GameSart sets it back, and gamecount is raised there, not here.
    /// </summary>
    public void NextGameStart()
    {
        // Reloads the clock for the next round from the current time stopper setting.
        ChangeTimeStopperUse();
        TextDirection.text = string.Empty;
        TextFingers.text = string.Empty;
        GamePlayWaitCanvas.enabled = false;
        GamePlayGuideCanvas.enabled = true;

        TextPlayCounter.text = gamecount.ToString() + "/3";




        AutoLoginScript.Instance.ItemStockCatch(null);

        TextTimeStopperStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Timestopper) + AutoLoginScript.Instance.TSS.ToString();
        TextDirectPredicationStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Directionprediction) + AutoLoginScript.Instance.DDS.ToString();
        TextFingerPredictionStock.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText(AutoLocalization.LocalizedTextKey.Fingerprediction) + AutoLoginScript.Instance.FDS.ToString();

        // Stock may have been spent in the last round, so the toggles are checked again. A toggle
        // with no stock left is switched off and disabled, and not turned back on in this scene.
        if (Convert.ToInt32(CU["TSStock"]) <= 0)
        {
            ToggleTimeStopper.enabled = false;
            ToggleTimeStopper.isOn = false;
            ChangeTimeStopperUse();
        }

        if (Convert.ToInt32(CU["DDStock"]) <= 0)
        {
            ToggleDirectPrediction.enabled = false;
            ToggleDirectPrediction.isOn = false;
            ChangeDirectPredictionUse();
        }

        if (Convert.ToInt32(CU["FDStock"]) <= 0)
        {
            ToggleFingerPrediction.enabled = false;
            ToggleFingerPrediction.isOn = false;
            ChangeFingerPredictionUse();
        }

    }

    public void PushBackButton()
    {
        // timeScale is global and survives the scene load, so it is set back to 1 before leaving a
        // paused round.
        Time.timeScale = 1f;
        AutoLoginScript.Instance.ItemStockCatch(null);
        UnityEngine.SceneManagement.SceneManager.LoadScene("TitleScene");
    }

    /// <summary>
    /// One random number sets the target bounds, the arrow label and the lucky bonus, so all three
    /// always agree.
    /// </summary>
    void GameSystemOdaiDirection()
    {
        int cnt = UnityEngine.Random.Range(1, 8); //今回は1～7 の整数乱数
        // Numbers 2 and 6 give 25 and numbers 1 and 7 give 50, per LuckyPoint_Direc_Cal.
        lucky_dir = LuckyPoint_Direc_Cal(cnt);

        switch (cnt)
        {
            //AnsDirection_x_min, AnsDirection_x_max, AnsDirection_y_min, AnsDirection_y_max
            case 0: //上
                AnsDirection_x_min = -0.375;
                AnsDirection_x_max = 0.375;
                AnsDirection_y_min = -0.625;
                AnsDirection_y_max = -0.625;
                break;
            case 1: //左上
                AnsDirection_x_min = -0.625;
                AnsDirection_x_max = -0.375;
                AnsDirection_y_min = -0.625;
                AnsDirection_y_max = -0.375;
                break;
            case 2:
                // Equal x bounds make this a sideways target: x must reach 0.625 or more.
                AnsDirection_x_min = 0.625;
                AnsDirection_x_max = 0.625;
                AnsDirection_y_min = -0.375;
                AnsDirection_y_max = 0.375;
                break;
            case 3: //左下
                AnsDirection_x_min = -0.625;
                AnsDirection_x_max = -0.375;
                AnsDirection_y_min = 0.375;
                AnsDirection_y_max = 0.625;
                break;
            case 4: //下
                AnsDirection_x_min = -0.375;
                AnsDirection_x_max = 0.375;
                // Equal y bounds make this an up/down target: y must reach 0.625 or more.
                AnsDirection_y_min = 0.625;
                AnsDirection_y_max = 0.625;
                break;
            case 5: //下右
                AnsDirection_x_min = 0.375;
                AnsDirection_x_max = 0.625;
                AnsDirection_y_min = 0.375;
                AnsDirection_y_max = 0.625;
                break;
            case 6: //左
                AnsDirection_x_min = -0.625;
                AnsDirection_x_max = -0.625;
                AnsDirection_y_min = -0.375;
                AnsDirection_y_max = 0.375;
                break;
            case 7: //右上
                AnsDirection_x_min = 0.375;
                AnsDirection_x_max = 0.625;
                AnsDirection_y_min = -0.625;
                AnsDirection_y_max = -0.375;
                break;
            default:
                break;
        }
        TextDirection.text = Direction[cnt];
    }

    /// <summary>
    /// Picks a finger count of 1 to 5 and its bonus: 50 for one finger, 25 for two, otherwise 0.
    /// </summary>
    void GameSystemOdaiFingers()
    {
        int cnt = UnityEngine.Random.Range(0, 5); //今回は0～4 の整数乱数
        lucky_fin = LuckyPoint_Finger_Cal(cnt);

        TextFingers.text = Fingers[cnt].ToString();
    }

    /// <summary>
    /// Waits one second and ends; the caller is not held, because StartCoroutine returns at the
    /// first yield.
    /// </summary>
    IEnumerator waitoutputcanvas()
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// At most one item applies per round, checked in the order time stopper, direction, finger.
    /// Its stock drops by one on AutoLoginScript.Instance and the user, and the save callback only
    /// logs. Time stopper and plain rounds count 3-2-1 and then show both targets; the two
    /// predictions show one target first and count down in the other label.
    /// </summary>
    IEnumerator CountDown()
    {

        if (ToggleTimeStopper.isOn)
        {
            AutoLoginScript.Instance.TSS = AutoLoginScript.Instance.TSS - 1;
            CU["TSStock"] = AutoLoginScript.Instance.TSS;

            CU.SaveAsync(delegate (NCMBException e)
            {
                if (e != null)
                {
                    Debug.Log(e.ErrorCode + ": " + e.ErrorMessage);
                }
                else
                {
                    Debug.Log("Succeeded to update the user data)");
                }
            });


            // The slider is set full before the first wait, so it does not show the last round's
            // value.
            SliderTimer.value = 1.0f;

            TextDirection.text = "3";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextDirection.text = "2";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextDirection.text = "1";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);

            GameSystemOdaiDirection();
            GameSystemOdaiFingers();

        }
        else if (ToggleDirectPrediction.isOn)
        {
            AutoLoginScript.Instance.DDS = AutoLoginScript.Instance.DDS - 1;
            CU["DDStock"] = AutoLoginScript.Instance.DDS;

            CU.SaveAsync(delegate (NCMBException e)
            {
                if (e != null)
                {
                    Debug.Log(e.ErrorCode + ": " + e.ErrorMessage);
                }
                else
                {
                    Debug.Log("Succeeded to update the user data)");
                }
            });

            // Direction is revealed before the countdown, which runs in the finger label instead.
            GameSystemOdaiDirection();
            SliderTimer.value = 1.0f;

            TextFingers.text = "3";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextFingers.text = "2";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextFingers.text = "1";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            GameSystemOdaiFingers();

        }
        else if (ToggleFingerPrediction.isOn)
        {
            AutoLoginScript.Instance.FDS = AutoLoginScript.Instance.FDS - 1;
            CU["FDStock"] = AutoLoginScript.Instance.FDS;

            CU.SaveAsync(delegate (NCMBException e)
            {
                if (e != null)
                {
                    Debug.Log(e.ErrorCode + ": " + e.ErrorMessage);
                }
                else
                {
                    Debug.Log("Succeeded to update the user data)");
                }
            });

            // Finger count is revealed first; the countdown runs in the direction label.
            GameSystemOdaiFingers();
            SliderTimer.value = 1.0f;

            TextDirection.text = "3";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextDirection.text = "2";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextDirection.text = "1";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            GameSystemOdaiDirection();

        }
        else
        {
            SliderTimer.value = 1.0f;

            TextDirection.text = "3";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextDirection.text = "2";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);
            TextDirection.text = "1";
            sound321.Play();
            yield return new WaitForSeconds(1.0f);

            GameSystemOdaiDirection();
            GameSystemOdaiFingers();
        }
    }

    /// <summary>
    /// Called by Update on a hit or timeout. It shows the round's points, builds its score and
    /// pauses time; after round three it totals the scores, checks medals and opens the result
    /// canvas.
    /// </summary>
    public void GameCount()
    {
        StartCoroutine("waitoutputcanvas");

        // In round three the wait canvas is off, so the second test lets it through; rounds one
        // and two pass on the count.
        if (gamecount < 3 || !GamePlayWaitCanvas.enabled)
        {
            GamePlayResultCanvas.enabled = false;
            switch (gamecount)
            {
                case 1:
                    GamePlayWaitCanvas.enabled = true;

                    sexy_p = SexyPointCal(); //セクシーポイントの計算
                    TextSexyPoint.text = sexy_p.ToString("N0"); //セクシーポイントの表示
                    SexyMax((int)sexy_p);

                    pos_p = PositionPointCal(); //ポーズポイントの計算
                    TextPositionPoint.text = pos_p.ToString("N0"); //ポーズポイントの表示
                    PostureMax((int)pos_p);

                    TextLuckyPoint.text = (lucky_dir + lucky_fin).ToString("N0");
                    LuckyMax(lucky_dir + lucky_fin);


                    // Time points are capped at 500, so the time stopper's 11 seconds cannot push
                    // a round past it.
                    if (time > 5.0f)
                    {
                        time = 5.0f;
                    }
                    FirstScore = time;
                    FirstScore = FirstScore * 100.0f;
                    TextTimePoint.text = FirstScore.ToString("N0");

                    TextChallangeCount.text = "1st";
                    // Example: a hit with 3.2 seconds left, position 68, sexy 150, diagonal and
                    // one finger gives 320 + 68 + 150 + 50 + 50 = 638.
                    FirstScore += (float)pos_p + (float)sexy_p + lucky_dir + lucky_fin;
                    TextScore.text = FirstScore.ToString("N0");
                    // Timeのタイムスケールを「0」に変更して、時間の停止をオンにする 
                    Time.timeScale = 0f;
                    break;
                case 2:
                    GamePlayWaitCanvas.enabled = true;

                    sexy_p = SexyPointCal(); //セクシーポイントの計算
                    TextSexyPoint.text = sexy_p.ToString("N0"); //セクシーポイントの表示
                    SexyMax((int)sexy_p);

                    pos_p = PositionPointCal(); //ポーズポイントの計算
                    TextPositionPoint.text = pos_p.ToString("N0"); //ポーズポイントの表示
                    PostureMax((int)pos_p);

                    TextLuckyPoint.text = (lucky_dir + lucky_fin).ToString("N0");
                    LuckyMax(lucky_dir + lucky_fin);

                    if (time > 5.0f)
                    {
                        time = 5.0f;
                    }

                    SecondScore = time;
                    SecondScore = SecondScore * 100.0f;
                    TextTimePoint.text = SecondScore.ToString("N0");

                    TextChallangeCount.text = "2nd";
                    SecondScore += (float)pos_p + (float)sexy_p + lucky_dir + lucky_fin;
                    TextScore.text = SecondScore.ToString("N0");
                    // Timeのタイムスケールを「0」に変更して、時間の停止をオンにする 
                    Time.timeScale = 0f;
                    break;
                case 3:
                    // Last round: points go to the 3rd-round labels and the earlier round scores
                    // are copied into the result list.
                    TextPlayCounter.enabled = false;

                    sexy_p = SexyPointCal(); //セクシーポイントの計算
                    Text3rdSexyPoint.text = sexy_p.ToString("N0"); //セクシーポイントの表示
                    SexyMax((int)sexy_p);

                    pos_p = PositionPointCal(); //ポーズポイントの計算
                    Text3rdPositionPoint.text = pos_p.ToString("N0"); //ポーズポイントの表示
                    PostureMax((int)pos_p);

                    Text3rdLuckyPoint.text = (lucky_dir + lucky_fin).ToString("N0");

                    LuckyMax(lucky_dir + lucky_fin);

                    if (time > 5.0f)
                    {
                        time = 5.0f;
                    }
                    ThirdScore = time;
                    ThirdScore = ThirdScore * 100.0f;
                    Text3rdTimePoint.text = ThirdScore.ToString("N0");

                    Text1stScore.text = FirstScore.ToString("N0");
                    Text2ndScore.text = SecondScore.ToString("N0");

                    ThirdScore += (float)pos_p + (float)sexy_p + lucky_dir + lucky_fin;

                    Text3rdScore.text = ThirdScore.ToString("N0");

                    // Each round is truncated before adding; at most 500 + 200 + 200 + 100 per
                    // round, so 3000 in all.
                    TotalScore = (int)FirstScore + (int)SecondScore + (int)ThirdScore;
                    TextTotalScore.text = TotalScore.ToString("N0");

                    // Timeのタイムスケールを「0」に変更して、時間の停止をオンにする 
                    Time.timeScale = 0f;
                    TotalScoreMedals(TotalScore);
                    GamePlayResultCanvas.enabled = true;
                    break;
                default:
                    break;
            }
        }
        else
        {
            Debug.Log("ERROR");
        }
    }

    /// <summary>
    /// Result screen button: unpauses, submits the total with the typed name and the user name,
    /// then returns to the title scene.
    /// </summary>
    public void ScoreAndBack() //ランキングのスコアを登録したあと戻るためのパラメータ
    {
        Time.timeScale = 1f;
        if (IF.text == string.Empty)
        {
            QuickRanking.Instance.SaveRanking("No Name", TotalScore, CU.UserName, null);
        }
        else
        {
            QuickRanking.Instance.SaveRanking(IF.text, TotalScore, CU.UserName, null);
        }

        UnityEngine.SceneManagement.SceneManager.LoadScene("TitleScene");
    }

    /// <summary>
    /// Writes Name, Score and userName into a new object of the "Ranking" class and saves it with
    /// no callback.
    /// </summary>
    public void SaveRanking(string name, int score, string userName)
    {
        // ランキング用のデータストア「Ranking」クラスのインスタンスを作成
        NCMBObject obj = new NCMBObject("Ranking");

        //変数scoreに格納された値をフィールド「Score」に格納
        obj["Name"] = name;
        obj["Score"] = score;
        obj["userName"] = userName;

        // データストアに保存を実行
        obj.SaveAsync();

    }

    /// <summary>
    /// Gives 200 minus the horizontal plus vertical distance from the screen center, kept in 0 to
    /// 200, and 0 on a miss. Example: center (540, 960) and touch (600, 900) give 200 - 60 - 60 =
    /// 80.
    /// </summary>
    double SexyPointCal() //有る程度真ん中にあるかどうかの判定
    {
        double SexyFinger_x2 = DisplayWidth - SexyFinger_x;
        double SexyFinger_y2 = DisplayHeight - SexyFinger_y;

        SexyFinger_x2 = Math.Abs(SexyFinger_x2); //求めたxの値を絶対値に直す(-を消す)
        SexyFinger_y2 = Math.Abs(SexyFinger_y2); //求めたyの値を絶対値に直す(-を消す)

        double p = 200;

        p = p - SexyFinger_x2 - SexyFinger_y2;

        if (p < 0)
        {
            p = 0;
        }
        if (p > 200)
        {
            p = 200;

        }

        if (!OKFlg)//もしOKじゃなかったら、
        {
            p = 0;
        }
        // Casting truncates, so 200 is returned only for a touch exactly at the center.
        return (int)p;
    }

    /// <summary>
    /// Gives | |z + 0.67| - 0.67 | kept in 0 to 1, times 200, and 0 on a miss. Example: z = -1.0
    /// gives PosCalData 0.33, then 0.34, so 68 points; z = 1.0 reaches the full 200.
    /// </summary>
    double PositionPointCal()
    {
        double p = 0;


        p = p + Math.Abs(PosCalData + AnsDirection_z);

        if (p < 0)
        {
            p = 0;
        }
        else if (p > 1)
        {
            p = 1;
        }

        if (!OKFlg)//もしOKじゃなかったら、
        {
            p = 0;
        }

        p = p * 200;

        return p;
    }

    /// <summary>
    /// Takes the number drawn in GameSystemOdaiDirection.
    /// </summary>
    int LuckyPoint_Direc_Cal(int randomdirection)
    {
        //ラッキーポイントの計算は、横(2,6)なら25プラスで、斜め(1,7)なら50プラス、それ以外は0
        int p = 0;
        if (randomdirection == 2 || randomdirection == 6) //横なら、
        {
            p = 25;
        }
        if (randomdirection == 1 || randomdirection == 7) //斜めなら、
        {
            p = 50;
        }
        return p;
    }

    /// <summary>
    /// Takes the index 0 to 4, not the finger count itself.
    /// </summary>
    int LuckyPoint_Finger_Cal(int randomfinger)
    {
        //ラッキーポイントの計算は、1本指なら50プラス、2本指なら25プラス、それ以外なら0
        int p = 0;
        if (randomfinger == 0) //指が1本なら、
        {
            p = 50;
        }
        if (randomfinger == 1) //指が2本なら、
        {
            p = 25;
        }
        return p;
    }
    /// <summary>
    /// Sets the posture medal for a round whose position point is exactly 200, which needs the
    /// clamp to 1 on a hit.
    /// </summary>
    private void PostureMax(int posturescore) //最大ポイントメダルを取れているかどうかの判定
    {
        if (posturescore == 200)
        {
            CU["Medal8"] = true;
            CU.SaveAsync();
        }
    }

    /// <summary>
    /// Sets the sexy medal only at 200, that is, a touch exactly at the screen center.
    /// </summary>
    private void SexyMax(int sexyscore) //最大ポイントメダルを取れているかどうかの判定
    {
        if (sexyscore == 200)
        {
            CU["Medal9"] = true;
            CU.SaveAsync();
        }
    }

    /// <summary>
    /// 100 needs both 50 bonuses: a direction numbered 1 or 7 together with one finger.
    /// </summary>
    private void LuckyMax(int luckyscore) //最大ポイントメダルを取れているかどうかの判定
    {
        if (luckyscore == 100)
        {
            CU["Medal10"] = true;
            CU.SaveAsync();
        }
    }

    /// <summary>
    /// Each score band sets one medal flag on the user and saves it; a total of 0 or less, or above
    /// 3000, only logs.
    /// </summary>
    private void TotalScoreMedals(int totalscore) //トータスコアメダルを取れているかどうかの判定
    {
        if (totalscore > 0 && totalscore < 500)
        {
            CU["Medal1"] = true;
            CU.SaveAsync();
        }
        else if (totalscore >= 500 && totalscore < 1000)
        {
            CU["Medal2"] = true;
            CU.SaveAsync();
        }
        else if (totalscore >= 1000 && totalscore < 1500)
        {
            CU["Medal3"] = true;
            CU.SaveAsync();
        }
        else if (totalscore >= 1500 && totalscore < 2000)
        {
            CU["Medal4"] = true;
            CU.SaveAsync();
        }
        else if (totalscore >= 2000 && totalscore < 2500)
        {
            CU["Medal5"] = true;
            CU.SaveAsync();
        }
        else if (totalscore >= 2500 && totalscore < 2750)
        {
            CU["Medal6"] = true;
            CU.SaveAsync();
        }
        else if (totalscore >= 2750 && totalscore <= 3000)
        {
            CU["Medal7"] = true;
            CU.SaveAsync();
        }
        else
        {
            Debug.Log("Score:0");
        }
    }
}
