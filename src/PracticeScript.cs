/*
 * Runs one practice round at a time: a start button triggers a three-second countdown, then a
 * random tilt arrow and finger count are shown, and each frame the accelerometer and touch count
 * are checked against them until they match or the timer runs out. The two canvases gate the flow:
 * Update judges only while the guide canvas is hidden, and GameCount scores only while the wait
 * canvas is hidden, after which it shows that canvas and freezes time with Time.timeScale = 0. The
 * fields carry state from question setup and per-frame input into the scoring methods.
 * NextGameStart resets the timer and returns to the guide canvas before the next GameSart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PracticeScript : MonoBehaviour
{
    public Canvas GamePlayGuideCanvas;
    public Button ButtonPlayStart;
    public Slider SliderTimer;
    public Canvas GamePlayWaitCanvas;
    public Button ButtonNextPlayStart;
    public Text TextChallangeCount;
    public Text TextScore;
    public Text TextJudge;
    public Text TextTimePoint;
    public Text TextPositionPoint;
    public Text TextSexyPoint;
    public Text TextLuckyPoint;
    public Text TextAdvice;
    public Text TextDirection;
    public Text TextFingers;
    
    private Vector3 acceleration;
    public double AnsDirection_x = 0.0;
    public double AnsDirection_y = 0.0;
    /// <summary>
    /// The z reading that PosCalData and PositionPointCal measure against; the judge in Update uses
    /// the min/max bounds below instead.
    /// </summary>
    public double AnsDirection_z = -0.67;
    private double PosCalData;


    /// <summary>
    /// GameSystemOdaiDirection sets these per question. When a pair's min equals its max, Update
    /// treats that axis as a one-sided threshold instead of a range.
    /// </summary>
    public double AnsDirection_x_min = 0.0;
    public double AnsDirection_x_max = 0.0;
    public double AnsDirection_y_min = 0.0;
    public double AnsDirection_y_max = 0.0;

    //System
    private float time = 8;
    /// <summary>
    /// GameSystemOdaiDirection uses one index both to pick the arrow here and to pick the bounds
    /// case.
    /// </summary>
    private string[] Direction = new string[]{ "↑", "↗", "→", "↘", "↓", "↙", "←", "↖" };
    /// <summary>
    /// Index 0 to 4 maps to the count shown, so index 0 in LuckyPoint_Finger_Cal means one finger.
    /// </summary>
    private int[] Fingers = new int[] { 1, 2, 3, 4, 5 };

    // Result
    private double SexyFinger_x = 0;
    /// <summary>
    /// Holds the last touch position in screen pixels. It keeps its value through frames with no
    /// touch.
    /// </summary>
    private double SexyFinger_y = 0;

    //Lucky
    private int lucky_dir = 0;
    /// <summary>
    /// Set when the question is drawn and reset to 0 on timeout, so a missed round scores no lucky
    /// points.
    /// </summary>
    private int lucky_fin = 0;

    //Point
    private double sexy_p = 0;
    private double pos_p = 0;

    //focus System
    int DisplayHeight;
    /// <summary>
    /// Half the screen size in pixels, using integer division, set once in Start: a 1080-pixel
    /// width gives 540. SexyPointCal treats this as the screen centre.
    /// </summary>
    int DisplayWidth;

    //score
    private int gamecount = 0;
    private float FirstScore = 0;

    //OK
    private bool OKFlg = false;

    //AudioSorce
    public  AudioSource Sound321;
    public AudioSource da_me;
    public AudioSource eee;
    public AudioSource ganbare;
    public AudioSource iiyo;
    public AudioSource mokkai;
    public AudioSource moo;
    public AudioSource START;
    public AudioSource Yeah;
    public AudioSource Sasuga;
    public AudioSource Yatta;
    public AudioSource Sugoi;
    public AudioSource Syobon;
    public AudioSource Sonna;
    public AudioSource Erai;
    public AudioSource Hitoiki;

    /// <summary>
    /// Filled in Start. GameCount plays one random entry from either array, so every slot must hold
    /// an assigned source.
    /// </summary>
    private AudioSource[] AudioClear = new AudioSource[8];
    private AudioSource[] AudioBad = new AudioSource[6];

    void Start()
    {
        gamecount = 0;
        GamePlayGuideCanvas.enabled = true;
        GamePlayWaitCanvas.enabled = false;
        TextDirection.text = string.Empty ;
        TextFingers.text = string.Empty ;
        DisplayHeight = ( Screen.height/2 );
        DisplayWidth = ( Screen.width/2 );
        
        AudioClear[0] = this.ganbare;
        AudioClear[1] = this.iiyo;
        AudioClear[2] = this.mokkai;
        AudioClear[3] = this.Yeah;
        AudioClear[4] = this.Sasuga;
        AudioClear[5] = this.Yatta;
        AudioClear[6] = this.Sugoi;
        AudioClear[7] = this.Erai;

        AudioBad[0] = this.da_me;
        AudioBad[1] = this.eee;
        AudioBad[2] = this.moo;
        AudioBad[3] = this.Syobon;
        AudioBad[4] = this.Sonna;
        AudioBad[5] = this.Hitoiki;
    }
    void Update() 
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            PushBackButton();               //　戻るボタンの初期化
        }

        //Timer
        if( GamePlayGuideCanvas.enabled == false )
        {

            // Counts down in scaled seconds from 8. The countdown takes 3 of them, so about 5
            // remain when the question appears. After GameCount sets timeScale to 0, deltaTime is
            // 0 and the timer stops.
            time -=  1.0f * Time.deltaTime;
            if( time < 5)
            {
                // The slider is driven only below 5, so it runs from full to empty over the answer
                // window: 2.5 seconds left gives 0.5.
                SliderTimer.value = time / 5 ;
            }
            if( time < 0 )
            {
                // Timeout path: the round scores as failed, and the cleared lucky values keep
                // GameCount from adding them.
                TextJudge.text = "NG!!";
                sexy_p = 0;
                pos_p = 0;
                lucky_dir = 0;
                lucky_fin = 0;
                OKFlg = false;
                if( GamePlayWaitCanvas.enabled == false )
                {
                    // Clamping to 0 gives a time score of 0. With time frozen afterwards, time < 0
                    // stays false and this branch does not repeat.
                    time = 0;
                    GameCount();
                }
            }

            //acceleration Input
            acceleration = Input.acceleration;
            // Rounding to two decimals decides borderline cases: a raw 0.627 becomes 0.63 and
            // passes a 0.625 threshold, while 0.624 becomes 0.62 and fails.
            double inputX = Math.Round(acceleration.x, 2);
            double inputY = Math.Round(acceleration.y, 2);
            double inputZ = Math.Round(acceleration.z, 2);

            // FingerCount
            for (int i = 0; i < Input.touchCount; i++)
            {
                // With several touches, the one that is last in the array wins.
                Vector2 position = Input.touches[i].position;  //position
                SexyFinger_x = position.x;
                SexyFinger_y = position.y;
            }

            PosCalData = Math.Abs(AnsDirection_z - inputZ);

            // Every judge needs the shown finger count. TextFingers is empty during the countdown
            // and "OK" after a match, and neither equals a touch count, so no further GameCount
            // comes from here. Equal x bounds mark a sideways arrow and equal y bounds an up/down
            // one: that axis must reach past the bound on its side.
            if ( AnsDirection_x_min == AnsDirection_x_max )
            {
                if ( TextFingers.text == Input.touchCount.ToString() )
                {
                    // The sign of the bound picks the side: 0.625 needs inputX ≥ 0.625, -0.625
                    // needs inputX ≤ -0.625, and a bound of 0 satisfies neither.
                    if ((0 < AnsDirection_x_min && AnsDirection_x_min <= inputX)
                         || (AnsDirection_x_min < 0 && inputX <= AnsDirection_x_min))
                    {
                        // For a sideways arrow, y must also stay inside its range, for example
                        // -0.375 to 0.375.
                        if (AnsDirection_y_min <= inputY
                             && inputY <= AnsDirection_y_max)
                        {
                            // Setting TextFingers to "OK" stops any further match, and GameCount
                            // reads OKFlg to choose the sound and points.
                            TextDirection.text = "OK";
                            TextFingers.text = "OK";
                            TextJudge.text = "OK!!";
                            OKFlg = true;
                            GameCount();
                        }
                    }
                }
            }
            else if ( AnsDirection_y_min == AnsDirection_y_max )
            {
                // Up/down case: x must lie inside its range and y must pass the one-sided
                // threshold, which is tested by sign as for x above.
                if (TextFingers.text == Input.touchCount.ToString()
                    && AnsDirection_x_min <= inputX
                    && inputX <= AnsDirection_x_max
                     && ((0 < AnsDirection_y_min && AnsDirection_y_min <= inputY)
                     || (AnsDirection_y_min < 0 && inputY <= AnsDirection_y_min)))
                {
                    TextDirection.text = "OK";
                    TextFingers.text = "OK";
                    TextJudge.text = "OK!!";
                    OKFlg = true;
                    GameCount();
                }
            }
            else if (TextFingers.text == Input.touchCount.ToString() )
            {
                // Diagonal case: both x and y must lie inside their ranges, for example 0.375 to
                // 0.625 on each.
                if (AnsDirection_x_min <= inputX
                    && inputX <= AnsDirection_x_max
                     && AnsDirection_y_min <= inputY
                     && inputY <= AnsDirection_y_max)
                {
                    TextDirection.text = "OK";
                    TextFingers.text = "OK";
                    TextJudge.text = "OK!!";
                    OKFlg = true;
                    GameCount();
                }
            }
        }//Timer
    }
    public void GameSart()
    {
        GamePlayGuideCanvas.enabled = false;
        // GameSart also clears the question texts so that Update cannot judge during the
        // countdown.
        gamecount++;
        TextDirection.text = string.Empty ;
        TextFingers.text = string.Empty ;
        // Time.timeScale is reset to 1 in the same frame, so the coroutine's WaitForSeconds and
        // the timer both run after the previous round froze time.
        StartCoroutine("CountDown");
        Time.timeScale = 1f;
    }
    public void NextGameStart()
    {
        // Time.timeScale is left at 0 here. It returns to 1 only when GameSart runs.
        time = 8;
        TextDirection.text = string.Empty ;
        TextFingers.text = string.Empty ;
        GamePlayWaitCanvas.enabled = false;
        GamePlayGuideCanvas.enabled = true;
    }
    public void PushBackButton()
    {
        // Time.timeScale is global and survives scene loads, so it is restored before leaving.
        // Otherwise the title scene would stay frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene("TitleScene");
    }

    void GameSystemOdaiDirection()
    {
        // The integer overload excludes the upper bound, so this draws 1 to 7. The lucky value is
        // taken from the same draw.
        int randomdirection = UnityEngine.Random.Range(1, 8);
        lucky_dir = LuckyPoint_Direc_Cal(randomdirection);
        switch (randomdirection)
        {
            case 0:
                AnsDirection_x_min = -0.375;
                AnsDirection_x_max = 0.375;
                AnsDirection_y_min = -0.625;
                AnsDirection_y_max = -0.625;
                break;
            case 1:
                AnsDirection_x_min = -0.625;
                AnsDirection_x_max = -0.375;
                AnsDirection_y_min = -0.625;
                AnsDirection_y_max = -0.375;
                break;
            case 2:
                // Equal x bounds make Update require x ≥ 0.625 with y between -0.375 and 0.375.
                AnsDirection_x_min = 0.625;
                AnsDirection_x_max = 0.625;
                AnsDirection_y_min = -0.375;
                AnsDirection_y_max = 0.375;
                break;
            case 3:
                AnsDirection_x_min = -0.625;
                AnsDirection_x_max = -0.375;
                AnsDirection_y_min = 0.375;
                AnsDirection_y_max = 0.625;
                break;
            case 4:
                // Equal y bounds make Update require y ≥ 0.625 with x between -0.375 and 0.375.
                AnsDirection_x_min = -0.375;
                AnsDirection_x_max = 0.375;
                AnsDirection_y_min = 0.625;
                AnsDirection_y_max = 0.625;
                break;
            case 5:
                AnsDirection_x_min = 0.375;
                AnsDirection_x_max = 0.625;
                AnsDirection_y_min = 0.375;
                AnsDirection_y_max = 0.625;
                break;
            case 6:
                AnsDirection_x_min = -0.625;
                AnsDirection_x_max = -0.625;
                AnsDirection_y_min = -0.375;
                AnsDirection_y_max = 0.375;
                break;
            case 7:
                AnsDirection_x_min = 0.375;
                AnsDirection_x_max = 0.625;
                AnsDirection_y_min = -0.625;
                AnsDirection_y_max = -0.375;
                break;
        }
        TextDirection.text = Direction[randomdirection];
    }
    void GameSystemOdaiFingers(){
        // Draws 0 to 4, so the count shown is the index plus one.
        int randomfinger = UnityEngine.Random.Range(0,5);
        lucky_fin = LuckyPoint_Finger_Cal(randomfinger);
        TextFingers.text = Fingers[randomfinger].ToString();
    }

    private System.Collections.IEnumerator waitoutputcanvas()
    {
        yield return new WaitForSeconds(1);
    }

    System.Collections.IEnumerator CountDown()
    {
        // The slider is refilled here because Update only moves it once time drops below 5.
        SliderTimer.value = 1;
        Sound321.Play();
        TextFingers.text = string.Empty ;
        TextDirection.text = "3";
        yield return new WaitForSeconds(1);
        TextDirection.text = "2";
        yield return new WaitForSeconds(1);
        TextDirection.text = "1";
        yield return new WaitForSeconds(1);
        START.Play();
        // The question appears only after the three one-second waits. Until then TextFingers is
        // empty and Update cannot match.
        GameSystemOdaiDirection();
        GameSystemOdaiFingers();

    }
    public void GameCount()
    {
        if( OKFlg == true)
        {
            int index = UnityEngine.Random.Range( 0, AudioClear.Length );
            AudioClear[index].Play();
        }
        else
        {
            int index = UnityEngine.Random.Range( 0, AudioBad.Length );
            AudioBad[index].Play();
        }
        // Only the first call in a round scores. A later call only plays a sound and logs.
        if( GamePlayWaitCanvas.enabled == false )
        {
            GamePlayWaitCanvas.enabled = true;

            sexy_p = SexyPointCal();
            TextSexyPoint.text = sexy_p.ToString( "N0" );
            pos_p = PositionPointCal();
            TextPositionPoint.text = pos_p.ToString( "N0" );
            TextLuckyPoint.text = (lucky_dir + lucky_fin).ToString( "N0" );


            // Each remaining second is worth 100 points. With 2.37 seconds left the time score is
            // 237, and adding position 134, sexy 150 and lucky 75 gives 596.
            FirstScore = time ;
            FirstScore = FirstScore * 100.0f;
            TextTimePoint.text = FirstScore.ToString( "N0" );
            FirstScore = FirstScore + (float)pos_p + (float)sexy_p + lucky_dir + lucky_fin;
            TextScore.text = FirstScore.ToString( "N0" );

            // A match gets the Perfect text. A timeout with the right finger count but the wrong
            // tilt gets Advice1. Any other miss gets Advice2.
            if( TextJudge.text == "OK!!" )
            {
                TextAdvice.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText( AutoLocalization.LocalizedTextKey.Perfect );
            }
            else if( ( ( TextFingers.text == Input.touchCount.ToString() ) && ( TextJudge.text == "NG!!" ) ) )
            {
                TextAdvice.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText( AutoLocalization.LocalizedTextKey.Advice1 );
            }
            else
            {
                TextAdvice.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText( AutoLocalization.LocalizedTextKey.Advice2 );
            }

            // Freezes the timer and WaitForSeconds until GameSart or PushBackButton restores the
            // scale.
            Time.timeScale  = 0f;
        }
        else
        {
            Debug.Log( "ERROR" );
        }
    }
    private double SexyPointCal()
    {
        // The Manhattan distance from the screen centre is subtracted from 200. With the centre at
        // (540, 960), a touch at (600, 900) loses 120 and scores 80.
        double sexy_d_x = DisplayWidth - SexyFinger_x;
        double sexy_d_y = DisplayHeight - SexyFinger_y;

        sexy_d_x = Math.Abs(sexy_d_x);
        sexy_d_y = Math.Abs(sexy_d_y);

        double Sexy_Point = 200;
        Sexy_Point = Sexy_Point - sexy_d_x - sexy_d_y;


        if(Sexy_Point < 0)
        {
            Sexy_Point = 0; 
        }
        if(Sexy_Point > 200)
        {
            Sexy_Point = 200;
        }
        if(OKFlg == false)
        {
            Sexy_Point = 0;
        }
        // Casting truncates any fraction before the value is returned as a double.
        return (int)Sexy_Point;
    }
    private double PositionPointCal()
    {
        double Pos_yure = 0.0;

        // With AnsDirection_z at -0.67, an input z of -0.67 gives |0 - 0.67| = 0.67, which scores
        // 134. An input of -1.0 gives |0.33 - 0.67| = 0.34, which scores 68. An input of 0 gives
        // 0.
        Pos_yure += Math.Abs(PosCalData + AnsDirection_z);
        if(Pos_yure < 0)
        {
            Pos_yure = 0;
        }
        else if(Pos_yure > 1){
            Pos_yure = 1;
        }
        if(OKFlg == false)
        {
            Pos_yure = 0;
        }
        // Scales the clamped 0 to 1 value onto 0 to 200 points.
        Pos_yure = Pos_yure * 200;
        return Pos_yure;
    }
    private int LuckyPoint_Direc_Cal(int randomdirection)
    {
        int Pos_lucky = 0;
        // Draws 2 and 6 are worth 25 and draws 1 and 7 are worth 50. All other draws are worth 0.
        if(randomdirection == 2 || randomdirection == 6)
        {
            Pos_lucky = 25;
        }
        if(randomdirection == 1 || randomdirection == 7)
        {
            Pos_lucky = 50;
        }
        return Pos_lucky;
    }
    private int LuckyPoint_Finger_Cal(int randomfinger)
    {
        int Pos_lucky = 0;
        // One finger (index 0) is worth 50 and two fingers are worth 25. Larger counts are worth
        // 0.
        if(randomfinger == 0)
        {
            Pos_lucky = 50;
        }
        if(randomfinger == 1)
        {
            Pos_lucky = 25;
        }
        return Pos_lucky;
    }
}
