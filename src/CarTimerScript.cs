/*
 * Runs a countdown per object once GamePlayScript.isGameStarted is set, showing it on a child
 * "timeText" TextMesh. On timeout, objects named Vehicle1 to Vehicle4 fail the level, others turn
 * kinematic, and those named car1 to car5 also add to the shared GameConstant.counter. The car
 * whose timeout brings the counter to Total keeps running and completes the level from Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarTimerScript : MonoBehaviour
{

    public float TotalTime;
    private TextMesh TimeText;
    private float currentTime;
    private Image fill;
    private bool isTimeOver;
    public int timeadded;

    public int Total;

    // Time Convertion
    private float playertime;

    public Image cartimer;

    // Use this for initialization
    void Awake()
    {

        // Requires a direct child named "timeText" with a TextMesh.
        TimeText = transform.FindChild("timeText").GetComponent<TextMesh>();

    }

    void Start()
    {


        currentTime = TotalTime;
        isTimeOver = false;
    }

    // Update is called once per frame
    void Update()
    {


        if (GamePlayScript.isGameStarted && !isTimeOver)
        {

            currentTime -= Time.deltaTime;

            // Only the car objects drive the cartimer fill, as the remaining fraction of
            // TotalTime.
            if (this.gameObject.name == "car1" || this.gameObject.name == "car2" || this.gameObject.name == "car3" ||
                this.gameObject.name == "car4" || this.gameObject.name == "car5")
            {
                cartimer.fillAmount = currentTime / TotalTime;
            }


            TimeText.text = ToMinuteSeconds(currentTime);


        }


        // TimeOver sets isTimeOver for vehicles and the last car, so this fires once for those;
        // other cars disable the component instead.
        if (currentTime <= 0  && !isTimeOver)
        {

            TimeOver();
        }
        // This completes the level once TimeOver has stopped the last car, unless the level has
        // already ended, as a vehicle's timeout does. Total is incremented right after completing,
        // so this check cannot match on later frames.
        if (GameConstant.counter == Total && isTimeOver && !GamePlayScript.isGameComplete) 
		{
			gameComplete();

			Total++;


        }

    }

    void TimeOver()
    {


        
        if (this.gameObject.name == "Vehicle1" || this.gameObject.name == "Vehicle2" || this.gameObject.name == "Vehicle3" || this.gameObject.name == "Vehicle4")
        {

			FindObjectOfType<GamePlayScript>().ShowGameOver();

            isTimeOver = true;

        }
        else
        {

            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;

        }

        if (this.gameObject.name == "car1" || this.gameObject.name == "car2" || this.gameObject.name == "car3" ||
           this.gameObject.name == "car4" || this.gameObject.name == "car5")
        {
            // Counting order decides which car finishes: with Total 3, the first two cars to time
            // out disable themselves and the third sets isTimeOver.
            GameConstant.counter++;
            if (GameConstant.counter == Total)
            {
                isTimeOver = true;


                

                
            }
			else 
			{
                this.enabled = false;
                
            }
            print(GameConstant.counter + this.gameObject.name);
        }
    }
    void gameComplete()
    {
        FindObjectOfType<GamePlayScript>().ShowGameComplete();

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag.Equals("TimeBonus"))
        {

            AddTime();
        }
    }

    void AddTime()
    {

        // Bonus time is capped at TotalTime: TotalTime 60, currentTime 55 and timeadded 10 give
        // 65, clamped to 60.
        currentTime += timeadded;
        if (this.gameObject.name == "car1" || this.gameObject.name == "car2" || this.gameObject.name == "car3" ||
           this.gameObject.name == "car4" || this.gameObject.name == "car5")
        {
            cartimer.fillAmount = currentTime / TotalTime;
        }

        if (currentTime > TotalTime)
        {

            currentTime = TotalTime;
        }

    }


    string ToMinuteSeconds(float time)
    {

        // Truncates to whole seconds: 125.7 gives 2 minutes and 5 seconds, shown as "2 : 05".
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
}
