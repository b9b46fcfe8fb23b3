/*
 * Detects a swipe in any direction. A press records the start point. A release farther than a
 * quarter of the screen width away shows the first child and publishes changeSence, with "1" when
 * the main scene is SceneMain and "0" otherwise. Half a second after each release, Reset clears
 * both points and hides the child again.
 */
using UnityEngine;
using System.Collections;
using Ralvirex;
using LorveRo.Message;

public class SceneChoice : MonoBehaviour
{
    /// <summary>
    /// 控制场景转换触摸状态
    /// </summary>
    private Vector3 originPoint;
    private Vector3 endPoint;
    private float moveLength;

    private int textNum = 0;
    
	void Start ()
    {
        // The distance is measured as a straight line in pixels; for example, a screen 1080 wide
        // gives a threshold of 270.
        moveLength = Screen.width * 0.25f;
	}
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
            TouchDown();

        if (Input.GetMouseButtonUp(0))
            TouchUp();
      
	}

    void TouchDown()
    {
        // A Reset still pending from the last release would clear this new start point; the next
        // release starts it again.
        StopCoroutine("Reset");
        originPoint = Input.mousePosition;
        
    }

    void TouchUp()
    {
        endPoint = Input.mousePosition;

        //判断滑动距离
        bool slideResult = (endPoint - originPoint).magnitude > moveLength;
        
        // Computed on every release, whether or not it was a swipe.
        string type = GameModel.Instance.MainScene == ScenesType.SceneMain ? "1" : "0";
        
        if(slideResult)
        {
            //Scenner切换字体展示
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            

            //切换场景
            MessageCenter<object>.Instance.Publisher("changeSence", null, type);
        }

        // Runs after every release, so the child shown by a swipe is hidden again after the delay.
        StartCoroutine("Reset");
    }

    IEnumerator Reset()
    {
        yield return new WaitForSeconds(0.5f);
        originPoint = new Vector3(0, 0, 0);
        endPoint = new Vector3(0, 0, 0);

        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        textNum++;
    }
}
