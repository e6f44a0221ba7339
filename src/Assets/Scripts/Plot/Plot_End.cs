/*
 * Runs the closing scene. InitPlot hides the end circle and starts the producer's talk, and
 * PlotStart opens a dialog of nine entries spoken by the producer. When that dialog finishes,
 * PlotOver clears the load and plot flags, hides the dialog and producer, and shows the end
 * circle. Adopt then waits one second before loading Level_0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 结尾
/// </summary>
public class Plot_End : PlotScript
{
    [Header("圆圈")]
    public GameObject EndCircle;
    [Header("制作人")]
    public GameObject Producer;

    public override void InitPlot()
    {
        EndCircle.SetActive(false);
        Producer.GetComponent<ProducerTalk>().Run();
    }

    public override void PlotStart(string name = null)
    {
        // The name argument is not forwarded; base.PlotStart always gets its default.
        base.PlotStart();
        D0();
    }

    /// <summary>
    /// 制作人
    /// </summary>
    private void D0()
    {
        List<string> t = new List<string>();
        string[] strArr = new string[]
        {
            "Plot_End_0","Plot_End_1","Plot_End_2","Plot_End_3",
            "Plot_End_4","Plot_End_5","Plot_End_6","Plot_End_7",
            "Plot_End_8"
        };
        for(var i = 0; i < strArr.Length; ++i)
        {
            t.Add(strArr[i]);
        }
        DialogUI.Instance.Dialog(Producer, t, null, () => {
            PlotOver();
        });
    }

    public override void PlotOver(bool Reset = true)
    {
        Game.LoadState = false;
        PlotState = false;
        DialogUI.Instance.HideDialog();
        Producer.SetActive(false);
        EndCircle.SetActive(true);
    }

    public override void Adopt(string name)
    {
        base.Adopt(name);
        Invoke("LoadL0", 1f);
    }

    private void LoadL0()
    {
        Game.Instance.LoadScene("Level_0");
    }


}
