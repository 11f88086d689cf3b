/*
 * Debug button that saves a screenshot named after the ticks of the current time of day.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
    private void OnGUI()
    {
        if (GUILayout.Button("Shot"))
        {
            // Disabling the component stops OnGUI, so the button is absent when the capture runs a
            // frame later; the component is re-enabled after 0.1 seconds.
            enabled = false;
            CoroutineManager.Instance.DelayFrame(()=> 
            {
                ScreenCapture.CaptureScreenshot(System.DateTime.Now.TimeOfDay.Ticks + ".png");
            });
            CoroutineManager.Instance.DelayTime(0.1f, () =>
            {
                enabled = true;
            });
        }
    }
}
