/*
 * Controls a level through static state shared with the timer, bowl and trigger scripts. Start
 * resets the flags, counters and timer; Update counts the level time down and, while ENABLE_FLy is
 * set, turns the PlayerPrefs steer values into direction flags that rotate the selected plane and
 * feed MoveCarScript. Ending the level, by timeout or a call to ShowGameOver or ShowGameComplete,
 * sets isGameComplete, hides the controls and starts a chain of delayed Invoke calls showing a
 * result image, an interstitial ad and then the result dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GamePlayScript : MonoBehaviour
{
    /// <summary>
    /// Static values outlive scene reloads, which is why Start resets each of them.
    /// </summary>
    public static int healthCount;
    public static bool isGameStarted;
    public static bool isGameComplete;
    public float totalTime;
    public Text timetext;

    /// <summary>
    /// Raised by BowlMainScript once per bowl passed.
    /// </summary>
    public static int count = 0;

    GameObject backLights;


    /// <summary>
    /// Set by the button handlers below and by Update's steer mapping.
    /// </summary>
    public static bool isLeft, isRight, isRotate, isUP, isDown;

    public static bool isControlPressed;
    GameObject Car;
    public static bool planeStatus;
    public static bool ENABLE_FLy;

    float steer;
    float steerUp;

    public GameObject com;


    GameObject targetParent;

    GameObject MainSound, LevelSound;

    int currentBus;

    float car_speed;
    float currentTime;

    float minutes;
    float seconds;
    float miliseconds;


    public GameObject GameCompleteDialogue, GameFailDialogue;

    public GameObject ObjectiveDialogue, PauseDialogue;

    Text MilisecondText;

    public GameObject GameButtons;

    public GameObject CompleteImg, FailedImg;

    MoveCarScript carMoveObj;

    Rigidbody car_RigidBody;

    SmoothLookAt[] arr;

    void Start()
    {

        MainSound = GameObject.Find("MainmenuSOund");
        LevelSound = GameObject.Find("LevelCompleteSound");

        // MyVehicleManager.selectedPlane must already be assigned when Start runs.
        carMoveObj = MyVehicleManager.selectedPlane.GetComponent<MoveCarScript>();
        Car = MyVehicleManager.selectedPlane;

        currentBus = PlayerPrefs.GetInt("SelectedBus");

        // Stored as a zero-based index, so "SelectedBus" 1 becomes 0.
        currentBus = currentBus - 1;

        count = 0;

        seconds = 0;
        miliseconds = 0;
        minutes = totalTime;
        GameConstant.counter = 0;
        currentTime = totalTime;


        isControlPressed = false;
        isGameComplete = false;
        isGameStarted = false;
        planeStatus = false;
        isRight = false;
        isLeft = false;
        isUP = false;
        isDown = false;
        isRotate = false;

        ENABLE_FLy = false;


    }

    /// <summary>
    /// Each Down handler sets its flag and isControlPressed; each Up clears both, so releasing one
    /// direction clears isControlPressed even if another is still held.
    /// </summary>
    public void LeftButtonDown()
    {

        isControlPressed = true;
        isLeft = true;

    }

    public void LeftButtonUp()
    {

        isControlPressed = false;
        isLeft = false;
    }

    public void RightButtonDown()
    {
        isControlPressed = true;
        isRight = true;

    }

    public void RightButtonUp()
    {

        isControlPressed = false;
        isRight = false;
    }

    public void UP_ButtonUp()
    {
        isControlPressed = false;
        isUP = false;
    }
    public void Down_ButtonUp()
    {
        isControlPressed = false;
        isDown = false;
    }

    public void UP_ButtonDown()
    {

        isControlPressed = true;
        isUP = true;


    }
    public void Down_ButtonDown()
    {
        isControlPressed = true;
        isDown = true;



    }

    void Awake()
    {
        // Loads and spawns the level environment prefab from Resources in Awake, ahead of Start.
        Instantiate(Resources.Load("santa fly env ", typeof(GameObject)));

    }

    public void BrakeButtonPress()
    {

        // BrakeButtonUp reuses the reference found here, so a press must come before a release.
        backLights = GameObject.Find("BackLights");
        backLights.transform.GetChild(0).gameObject.SetActive(true);
        backLights.transform.GetChild(1).gameObject.SetActive(true);

    }

    public void BrakeButtonUp()
    {

        backLights.transform.GetChild(0).gameObject.SetActive(false);
        backLights.transform.GetChild(1).gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {


        


        // Because ShowGameOver sets isGameComplete, the timeout branch runs on one frame only.
        if (isGameStarted && !isGameComplete && currentTime > 0f)
        {
            currentTime -= Time.deltaTime;

            timetext.text = ToMinuteSeconds(currentTime);

        } else if (isGameStarted && !isGameComplete && currentTime <= 0f)
        {
            print("Game Over");

            ShowGameOver();


        }


        // Steer inputs are read from PlayerPrefs each frame and clamped to -1..1.
        steer = Mathf.Clamp(PlayerPrefs.GetFloat("SteerVal"), -1f, 1f);
        steerUp = Mathf.Clamp(PlayerPrefs.GetFloat("SteerValUP"), -1f, 1f);

        if (ENABLE_FLy)
        {


            // Maps pitch with a dead zone of 0.3 either way: steerUp 0.5 presses up and releases
            // down; 0 first presses down in the second test, then the third test releases both;
            // -0.5 presses down.
            if (steerUp > .3f)
            {
                UP_ButtonDown();
                Down_ButtonUp();

            }
            if (steerUp < .3f)
            {
                UP_ButtonUp();
                Down_ButtonDown();
            }

            if (steerUp > -.3f)
            {
                if (steerUp < .3f)
                {
                    UP_ButtonUp();
                    Down_ButtonUp();
                }
            }


            // Yaw uses the same dead zone: above 0.3 turns right, below -0.3 left, and values
            // between release both.
            if (steer > .3f)
            {
                LeftButtonUp();
                RightButtonDown();

            }
            if (steer < -.3f)
            {
                RightButtonUp();
                LeftButtonDown();
            }
            if (steer > -.3f)
            {

                if (steer < .3f)
                {
                    LeftButtonUp();
                    RightButtonUp();
                }
            }

            if (isUP == true)
            {
                // Pitch changes by 50 degrees per second, and plus or minus 0.85 is passed on to
                // MoveCarScript.
                Car.transform.localEulerAngles = new Vector3(Car.transform.localEulerAngles.x - Time.deltaTime * 50, Car.transform.localEulerAngles.y, Car.transform.localEulerAngles.z);
                carMoveObj.TurnPlane_UP_Down(-0.85f);
            }
            if (isDown == true)
            {
                Car.transform.localEulerAngles = new Vector3(Car.transform.localEulerAngles.x + Time.deltaTime * 50, Car.transform.localEulerAngles.y, Car.transform.localEulerAngles.z);
                carMoveObj.TurnPlane_UP_Down(0.85f);
            }

            if (!isUP && !isDown)
            {
                carMoveObj.TurnPlane_UP_Down(0f);
            }



            if (isLeft == true)
            {
                // Yaw turns by the same 50 degrees per second.
                Car.transform.localEulerAngles = new Vector3(Car.transform.localEulerAngles.x, Car.transform.localEulerAngles.y - Time.deltaTime * 50, Car.transform.localEulerAngles.z);
                carMoveObj.TurnPlane(-0.85f);

            }
            if (isRight == true)
            {
                Car.transform.localEulerAngles = new Vector3(Car.transform.localEulerAngles.x, Car.transform.localEulerAngles.y + Time.deltaTime * 50, Car.transform.localEulerAngles.z);
                carMoveObj.TurnPlane(+0.85f);

            }

            if (!isLeft && !isRight)
            {
                carMoveObj.TurnPlane(0f);
            }





        }

    }

    string ToMinuteSeconds(float time)
    {

        // Same format as the timer in CarTimerScript: 75.9 seconds shows as "1 : 15".
        int minute = (int)time / 60;

        int seconds = ((int)time % 60);



        if (seconds < 10)
        {

            return minute + " : 0" + seconds;
        }
        else
        {
            return minute + " : " + seconds;
        }



    }



    void showAdOnGameOver()
    {

        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();

        // Game over runs ShowGameOver, then showAdOnGameOver after 2 seconds, then GameOver after
        // 2 more.
        Invoke("GameOver", 2f);

    }

    void GameOver()
    {
        GameFailDialogue.SetActive(true);
        FindObjectOfType<MyVehicleManager>().HidePlaneOnGameComplete();
    }


    public void ShowGameOver()
    {
        MainSound.GetComponent<AudioSource>().Stop();
        LevelSound.GetComponent<AudioSource>().Play();

        FailedImg.SetActive(true);


        // Setting isGameComplete stops the timer in Update and ends the level checks in
        // CarTimerScript and GameFailScript.
        isGameComplete = true;
        HideGameButtons();


        Invoke("showAdOnGameOver", 2f);




    }


    void showAdOnGameComplete()
    {

        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();

        Invoke("GameComplete", 2f);

    }

    void GameComplete()
    {
        GameCompleteDialogue.SetActive(true);
        FindObjectOfType<MyVehicleManager>().HidePlaneOnGameComplete();
    }



    void ShowCompleteImage()
    {

        CompleteImg.SetActive(true);


        Invoke("showAdOnGameComplete", 1f);
    }


    public void ShowGameComplete()
    {

        MainSound.GetComponent<AudioSource>().Stop();
        LevelSound.GetComponent<AudioSource>().Play();

        // Activates the selected plane's fourth child.
        MyVehicleManager.selectedPlane.transform.GetChild(3).gameObject.SetActive(true);


        steer = 0;
        isGameComplete = true;
        HideGameButtons();
        int levelCounter = PlayerPrefs.GetInt("totalLevels" , 1 );

        int currentLevel = PlayerPrefs.GetInt("CurrentLevel" , 1);

        // Unlocks the next level only when the highest level was just cleared: totalLevels 3 with
        // CurrentLevel 3 becomes 4, while replaying level 2 leaves it at 3.
        if(currentLevel == levelCounter){

            levelCounter++;
            PlayerPrefs.SetInt("totalLevels" , levelCounter);

        }


        AddCash(1000);

        // Completion runs ShowCompleteImage after 2 seconds, showAdOnGameComplete 1 second later,
        // and GameComplete after 2 more.
        Invoke("ShowCompleteImage", 2f);
    }


    void AddCash(int cashWin)
    {


        // A missing "UserCash" key reads as 0, so an award of 1000 on an empty key leaves 1000.
        int myCash = PlayerPrefs.GetInt("UserCash");

        myCash += cashWin;

        PlayerPrefs.SetInt("UserCash", myCash);

    }


    public void HideGameButtons()
    {


        GameButtons.SetActive(false);

    }


    public void ShowGameButtons()
    {
        GameButtons.SetActive(true);
    }

    public void pauseButtonClicked()
    {

        // Time.timeScale 0 freezes scaled time; GameFailScript's restart and home buttons set it
        // back to 1.
        Time.timeScale = 0f;


        if (Advertisement.IsReady())
        {
            
            Advertisement.Show();
        }

        PauseDialogue.SetActive(true);


    }

    public void NitroButtonDown()
    {
        FindObjectOfType<VehicleNitro>().NitroButtonClickedDown1();

    }

    public void NitroButtonUp()
    {

        FindObjectOfType<VehicleNitro>().NitroButtonClickedUp1();

    }

    public void AccelerometerSetting()
    {
        
        // Enables the first MoveCarScript found before calling it, since
        // CarToPlaneScript.SwitchToCar leaves it disabled.
        FindObjectOfType<MoveCarScript>().enabled = true;
        FindObjectOfType<MoveCarScript>().SetAccelerometer();
    }

    public void speedUpCar()
    {
        FindObjectOfType<MoveCarScript>().SpeedUpCar();
        NitroButtonDown();
    }

    public void SlowDownCar()
    {

        FindObjectOfType<MoveCarScript>().SpeedDownCar();
        NitroButtonUp();

    }

    public void ThrowGift_Fun()
    {

        FindObjectOfType<MoveCarScript>().ThrowGift_Fun();


    }

}
