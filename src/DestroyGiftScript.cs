/*
 * After the first collision with a "target"-tagged object, waits two seconds, then hides the
 * camera view at index GamePlayScript.count and the first ring, detaches that ring and increments
 * the count. It then activates the next ring, or shows game completion when no rings remain.
 */
using UnityEngine;

public class DestroyGiftScript : MonoBehaviour {

    GameObject CamViews;
    GameObject Rings;
    GameObject gift;

    public static bool complet;
    void Start()
    {
        complet = true;
        CamViews = GameObject.Find("CamViews");
        Rings = GameObject.Find("Rings");
    }

    void OnCollisionEnter(Collision other)
    {
        // A bouncing gift touches the target again; only its first touch delivers it.
        if (other.gameObject.tag == "target" && gift == null)
        {
            Invoke("ActiveFun",2);
            gift = other.gameObject;
          
        }
    }
    void DestGift()
    {
    }
    void ActiveFun()
    {
        CamViews.transform.GetChild(GamePlayScript.count).gameObject.SetActive(false);
        Rings.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.name = "PreGift";
        GamePlayScript.count++;
        print(GamePlayScript.count);
        // Unparenting removes the ring from Rings' children, so GetChild(0) and childCount below
        // see the following ring.
        Rings.transform.GetChild(0).parent = null;

        if (Rings.transform.childCount == 0)
        {
            FindObjectOfType<GamePlayScript>().ShowGameComplete();   
        }

        else if (Rings.transform.childCount!=0) {

            Rings.transform.GetChild(0).gameObject.SetActive(true);

        }
    }
}
