/*
 * Counts elapsed play time upward and, each frame while running, writes it as minutes:seconds into
 * the Text on the same GameObject. StartRun and StopRun toggle counting, and ResetTime returns the
 * value to StartTime without stopping it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameTimer : MonoBehaviour
{
    private Text _text;

    private float StartTime;
    private float CurrentTime;
    private bool IsRun;

    void Start()
    {
        _text = GetComponent<Text>();
        CurrentTime = StartTime;
        IsRun = false;
    }

    public float GetTimeValue() {
        return CurrentTime;
    }

    public string GetTimeString() {
        // The float is cast to int before dividing, so fractions are dropped: 125.7 becomes 125,
        // giving 2 min and 5 s, shown as 02:05.
        int min = (int)CurrentTime/60;
        int sec = (int)CurrentTime%60;
        return string.Format("{0:D2}:{1:D2}", min, sec);
    }

    public void StartRun() {
        IsRun = true;
    }

    public void StopRun() {
        IsRun = false;
    }

    public void ResetTime() {
        CurrentTime = StartTime;
    }

    private void UpdateText() {
        _text.text = GetTimeString();
    }

    // Update is called once per frame
    void Update()
    {
        if(!IsRun) return;
        CurrentTime += Time.deltaTime;
        UpdateText();
    }
}
