/*
 * Runs an in-game clock from 7:00 AM and writes it to HourText as hours, zero-padded minutes and
 * AM or PM.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimeScript : MonoBehaviour
{
    public float Seconds;
    public int Hours, InternalHours, Minutes;
    private string HourString, MinuteString, AMPM;
    public Text HourText, DayPhaseText;
    public string CurrentPhase;
    
    void Start()
    {
        Hours = 7;
        InternalHours = 7;
        AMPM = "AM";
    }

    void Update()
    {
        TextUpdate();
        Seconds += Time.deltaTime;
        // One game minute passes per 15 real seconds. Any overshoot is dropped, so a count of
        // 15.02 resets to 0.
        if(Seconds > 15){
            Minutes++;
            Seconds = 0;
        }
        if(Minutes == 60){
            Hours++;
            // InternalHours never wraps, so it keeps counting past 12 while Hours goes 12, 1, 2.
            InternalHours++;
            Minutes = 0;
        }
        if(Hours == 12){
            AMPM = "PM";
        }
        if(Hours == 13){
            Hours = 1;
            Minutes = 0;
            AMPM = "PM";
        }
    }
    void TextUpdate(){
        if(Minutes < 10){
            MinuteString = "0" + Minutes;
        }else{
            MinuteString = "" + Minutes;
        }
        HourText.text = Hours + ":" + MinuteString + " " + AMPM;
    }
}
