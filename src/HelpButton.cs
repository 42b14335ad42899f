/*
 * Pulses the glow image in and out while glowing is set and fades it to clear otherwise, with
 * timer driving the pulse each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpButton : MonoBehaviour
{
    public Image icon;

    public Image glow;

    public float timer;

    public bool glowing;

    private void Update()
    {
        if (glowing)
        {
            if (timer < 2f)
            {
                timer += Time.deltaTime;
            }
            else
            {
                timer = 0f;
            }
            // PingPong maps timer 0..2 to 0..1..0, so one full pulse lasts two seconds; timer 0.5
            // and 1.5 both give half white.
            glow.color = Color.Lerp(Color.clear, Color.white, Mathf.PingPong(timer, 1f));
        }
        else
        {
            glow.color = Color.Lerp(glow.color, Color.clear, Time.deltaTime * 5f);
        }
    }
}
