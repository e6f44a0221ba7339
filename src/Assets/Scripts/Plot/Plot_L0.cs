using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大原石剧情
/// </summary>
public class Plot_L0 : PlotScript {

    [Header("感谢话")]
    public GameObject Recollections;
    [Header("感谢话位置")]
    public GameObject RecollectionsPosi;
    [Header("Bgm列表")]
    public GameObject _BgmList;
    [Header("Bgm列表位置")]
    public GameObject BgmListPosi;
    [Header("教程提示")]
    public GameObject GuideTip;
    [Header("方圈")]
    public GameObject RectBorder;
    [Header("圆圈")]
    public GameObject CircleBorder;
    [Header("方开始位置")]
    public Transform RectStartPosi;
    [Header("圆开始位置")]
    public Transform CircleStartPosi;
    [Header("方爆炸后的位置")]
    public Transform RectAfterBoomPosi;
    [Header("圆爆炸后的位置")]
    public Transform CircleAfterBoomPosi;
    [Header("大原石容器")]
    public GameObject BigOriginStoneContainer;
    [Header("大原石动画")]
    public Animator BigOriginStoneAnim;
    [Header("原石")]
    public DebrisPicture _OriginStone;
    [Header("一些纯色背景")]
    public GameObject BgContainer;
    [Header("闪光图片")]
    public Image BoomLightImg;
    [Header("黑幕")]
    public Image BlackImg;
    [Header("旋涡")]
    public GameObject Vortex;
    [Header("破碎的底座")]
    public GameObject BrokenStoneChair;
    [Header("会被吸收的原石")]
    public GameObject AbsorbedStone;
    [Header("天空")]
    public Image Sky;
    [Header("山脉")]
    public Image Mountain;
    [Header("大树")]
    public Image Tree_Large;
    [Header("大树灰色")]
    public Image Tree_Large_grey;
    [Header("大树枯萎")]
    public Image Tree_old;
    [Header("大树枯萎灰色")]
    public Image Tree_old_grey;
    [Header("中树")]
    public Image Tree_middle;
    [Header("中树灰色")]
    public Image Tree_middle_grey;
    [Header("中小树")]
    public Image Tree_middle_small;
    [Header("小树")]
    public Image Tree_small;
    [Header("树叶")]
    public Image Leaf;
    [Header("陆地")]
    public Image Floor;
    [Header("粒子")]
    public ParticleSystem _Particle;
    [Header("粒子容器")]
    public GameObject _ParticleContainer;
    public Sprite Direction;
    public Sprite CircleBorderSprite;
    public Sprite RectBorderSprite;

    private int SkipPlotCount; //剧情跳过计数器

    public override void InitPlot()
    {
        base.InitPlot();
        HUDControl.Instance.GameOverHide();
        BlackImg.gameObject.SetActive(true);
        MCircle.SetActive(false);
        Game.Instance.GetLevel();

        GuideTip.SetActive(false);
        CircleBorder.SetActive(false);
        RectBorder.SetActive(false);
        Recollections.SetActive(false);
        _BgmList.SetActive(false);

        // The intro only runs while "L0_First" is unset. Otherwise the black overlay is switched
        // on but never faded here.
        if (!Game.Instance.GetPlotState("L0_First")) {
            Tree_Large.gameObject.SetActive(true);
            Tree_Large_grey.gameObject.SetActive(true);
            Tree_middle_small.gameObject.SetActive(true);
            Rect.transform.position = RectStartPosi.position;
            Circle.transform.position = CircleStartPosi.position;
            InvokeRepeating("CloseBlackImg", 0.5f, 0.1f);
        }
    }

    public override void ResetGameToDo()
    {
        // A reset replays the whole setup, including the intro check on "L0_First".
        InitPlot();
    }

    public override void OtherTriggerThing(string type = null)
    {
        base.OtherTriggerThing(type);
    }

    //黑幕消失
    private void CloseBlackImg()
    {
        Color color = BlackImg.color;
        // The check comes before the subtraction, so the timer stops on the tick after alpha
        // reaches zero or below. From alpha 1 that is about 10 steps of 0.1 at 0.1s each, roughly
        // 1s.
        if(color.a <= 0)
        {
            CancelInvoke("CloseBlackImg");
            // All Invoke, InvokeRepeating and CancelInvoke calls find methods by their string
            // name. Renaming a method without changing these strings silently stops the sequence.
            Invoke("D0", 1f);
            return;
        }
        color.a -= 0.1f;
        BlackImg.color = color;
    }

    /// <summary>
    /// 游戏的开始状态
    /// </summary>
    private void D0()
    {
        List<string> texts = new List<string>();
        texts.Add("Plot_L0_start_0");
        texts.Add("Plot_L0_start_1");
        texts.Add("Plot_L0_start_2");
        SkipPlotCount = 0;
        // One list is reused for every step. It is cleared and refilled only inside the completion
        // callback of the dialog that showed it, so each refill must stay inside that callback.
        DialogUI.Instance.Dialog(Rect, texts, null, () =>{
            texts.Clear();
            texts.Add("Plot_L0_start_3");
            texts.Add("Plot_L0_start_4");
            DialogUI.Instance.Dialog(Circle, texts, null, () =>
            {
                Rect.GetComponent<NPC>().Move(-1f);
                texts.Clear();
                texts.Add("Plot_L0_start_5");
                texts.Add("Plot_L0_start_6");
                texts.Add("Plot_L0_start_7");
                DialogUI.Instance.Dialog(Rect, texts, null, () => {
                    BigOriginStoneAnim.SetBool("Scale", true);
                    AudioControl.Instance.PlaySound("sound_Heartbeat");
                    texts.Clear();
                    texts.Add("Plot_L0_start_8");
                    texts.Add("Plot_L0_start_9");
                    DialogUI.Instance.Dialog(Circle, texts, null, () =>
                    {
                        Rect.GetComponent<NPC>().Move(1f);
                        Invoke("Boom", 1f);
                    });
                });
            });
        });
    }

    /// <summary>
    /// 爆炸
    /// </summary>
    private void Boom()
    {
        AudioControl.Instance.PlaySound("sound_Boom");
        AudioControl.Instance.StopMusic();
        BoomLightImg.gameObject.SetActive(true);
        Rect.transform.position = RectAfterBoomPosi.position;
        Circle.transform.position = CircleAfterBoomPosi.position;
        Vortex.SetActive(true);
        BrokenStoneChair.SetActive(true);
        BigOriginStoneContainer.SetActive(false);
        InvokeRepeating("BoomAfter", 1f, 0.1f);
    }

    /// <summary>
    /// 爆炸结束后
    /// </summary>
    private void BoomAfter()
    {
        Color color = BoomLightImg.color;
        if(color.a <= 0)
        {
            BgContainer.SetActive(false);
            CancelInvoke("BoomAfter");
            Invoke("BoomAfterTalk", 1f);
            // Two sequences start here and run side by side: the talk after 1s, and the stone,
            // base and vortex shrink chain after 0.2s, which leads into the grey fade.
            InvokeRepeating("AbsorbedStoneRun", 0.2f, 0.05f);
            return;
        }
        // From alpha 1 this is about 20 steps of 0.05 at 0.1s, roughly 2s of flash fade.
        color.a -= 0.05f;
        BoomLightImg.color = color;
    }

    /// <summary>
    /// 爆炸后的对话
    /// </summary>
    private void BoomAfterTalk()
    {
        List<string> texts = new List<string>
        {
            "Plot_L0_start_10"
        };
        DialogUI.Instance.Dialog(Circle, texts, null, () => {
            texts.Clear();
            texts.Add("Plot_L0_start_11");
            texts.Add("Plot_L0_start_12");
            DialogUI.Instance.Dialog(Rect, texts, null, () => {
                texts.Clear();
                texts.Add("Plot_L0_start_13");
                DialogUI.Instance.Dialog(Circle, texts, null, () => {
                    texts.Clear();
                    texts.Add("Plot_L0_start_14");
                    texts.Add("Plot_L0_start_15");
                    DialogUI.Instance.Dialog(Rect, texts, null, () => {
                        texts.Clear();
                        texts.Add("Plot_L0_start_16");
                        DialogUI.Instance.Dialog(Circle, texts, null, () => {
                            Rect.GetComponent<NPC>().Move(-1f);
                            texts.Clear();
                            texts.Add("Plot_L0_start_17");
                            DialogUI.Instance.Dialog(Rect, texts, null, () => {
                                texts.Clear();
                                texts.Add("Plot_L0_start_18");
                                DialogUI.Instance.Dialog(Circle, texts, null, () => {
                                    texts.Clear();
                                    texts.Add("Plot_L0_start_19");
                                    DialogUI.Instance.Dialog(Rect, texts, null, () => {
                                        texts.Clear();
                                        texts.Add("Plot_L0_start_20");
                                        DialogUI.Instance.Dialog(Circle, texts, null, () => {
                                            texts.Clear();
                                            Rect.GetComponent<NPC>().Move(1f);
                                            texts.Add("Plot_L0_start_21");
                                            texts.Add("Plot_L0_start_22");
                                            texts.Add("Plot_L0_start_23");
                                            DialogUI.Instance.Dialog(Rect, texts, null, () => {
                                                texts.Clear();
                                                texts.Add("Plot_L0_start_24");
                                                DialogUI.Instance.Dialog(Circle, texts, null, () => {
                                                    texts.Clear();
                                                    Rect.GetComponent<NPC>().Move(1f);
                                                    texts.Add("Plot_L0_start_25");
                                                    DialogUI.Instance.Dialog(Rect, texts, null, () => {
                                                        texts.Clear();
                                                        texts.Add("Plot_L0_start_26");
                                                        DialogUI.Instance.Dialog(Circle, texts, null, () => {
                                                            texts.Clear();
                                                            texts.Add("Plot_L0_start_27");
                                                            DialogUI.Instance.Dialog(Rect, texts, null, () => {
                                                                FirstTalkOver();
                                                            });
                                                        });
                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    //第一次剧情结束
    private void FirstTalkOver()
    {
        PlayerControl.Instance.npcs.Add(Rect);
        PlayerControl.Instance.npcs.Add(Circle);
        // Rect keeps moving every 0.01s until it is deactivated, which is the only thing that
        // stops this repeat.
        InvokeRepeating("MoveRect", 0.5f, 0.01f);
    }

    //方开始移动
    private void MoveRect()
    {
        if (Rect.activeSelf)
        {
            Rect.GetComponent<NPC>().Move(1);
        }
        else
        {
            CancelInvoke("MoveRect");
        }
    }

    /// <summary>
    /// 吞石
    /// </summary>
    private void AbsorbedStoneRun()
    {
        // Only z is read and then written to all three axes, so the shrink treats the scale as
        // uniform. From 1 it takes about 10 steps of 0.1 at 0.05s, roughly 0.5s.
        var scale = AbsorbedStone.transform.localScale.z;
        if (scale <= 0)
        {
            CancelInvoke("AbsorbedStoneRun");
            InvokeRepeating("AbsorbedStoneChairRun", 0.2f, 0.05f);
            return;
        }
        scale -= 0.1f;
        AbsorbedStone.transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// 底座收回
    /// </summary>
    private void AbsorbedStoneChairRun()
    {
        var scale = BrokenStoneChair.transform.localScale.z;
        // Writing through a Vector2 resets the local z to 0. The base rises 5 units every tick,
        // including the final tick when the scale check stops it.
        Vector2 pos = BrokenStoneChair.transform.localPosition;
        pos.y += 5;
        BrokenStoneChair.transform.localPosition = pos;
        if (scale <= 0)
        {
            CancelInvoke("AbsorbedStoneChairRun");
            InvokeRepeating("ScaleVortex", 0.5f, 0.1f);
            return;
        }
        scale -= 0.1f;
        BrokenStoneChair.transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// 旋涡开始收缩，显示方圆
    /// </summary>
    private void ScaleVortex()
    {
        var scale = Vortex.transform.localScale.z;
        if (scale <= 0)
        {
            CancelInvoke("ScaleVortex");
            ChangeBg();
            return;
        }
        scale -= 0.1f;
        // The activeSelf check means the borders are switched on once, on the first tick at scale
        // 0.5 or below.
        if(!RectBorder.activeSelf && scale <= 0.5f)
        {
            RectBorder.SetActive(true);
            CircleBorder.SetActive(true);
        }
        Vortex.transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// 场景变灰
    /// </summary>
    private void ChangeBg()
    {
        // The starts are staggered by 2s. Each fade goes from alpha 1 at 0.02 per 0.1s, about 5s,
        // so sky, mountain and trees overlap as they fade.
        InvokeRepeating("ChangeSky", 0.5f, 0.1f);
        InvokeRepeating("ChageMountain", 2.5f, 0.1f);
        InvokeRepeating("ChageTree", 4.5f, 0.1f);
    }

    /// <summary>
    /// 天空
    /// </summary>
    private void ChangeSky()
    {
        Color color = Sky.color;
        if(color.a <= 0)
        {
            CancelInvoke("ChangeSky");
            return;
        }
        color.a -= 0.02f;
        Sky.color = color;
    }

    /// <summary>
    /// 山脉，陆地
    /// </summary>
    private void ChageMountain()
    {
        Color color = Mountain.color;
        if (color.a <= 0)
        {
            CancelInvoke("ChageMountain");
            return;
        }
        color.a -= 0.02f;
        Mountain.color = color;
        // Floor takes Mountain's whole colour, not just its alpha, so Floor's tint is replaced as
        // well.
        Floor.color = color;
    }

    /// <summary>
    /// 大树，中小树
    /// </summary>
    private void ChageTree()
    {
        Color color = Tree_Large.color;
        if (color.a <= 0)
        {
            CancelInvoke("ChageTree");
            return;
        }
        color.a -= 0.02f;
        Tree_Large.color = color;
        // Tree_middle_small takes Tree_Large's whole colour, tint included.
        Tree_middle_small.color = color;
    }

    /// <summary>
    /// 改变颜色显示
    /// </summary>
    /// <param name="obj"></param>
    private void ChangeColorOpacity(Image obj)
    {
        Color color = obj.color;
        // Alpha 0 is the value the fade methods stop at, so a skipped scene matches a finished
        // one.
        color.a = 0;
        obj.color = color;
    }

    public override void Adopt(string name)
    {
        if (name == "Rect")
        {
            RectMoveOver();
        }
        else if(name == "Circle"){
            // The plot state is stored before the scene load, so later entries to this level skip
            // the intro.
            Game.Instance.SetPlotState("L0_First", true);
            Game.Instance.SetNowLevel(1);
            Invoke("LoadLevel1", 1f);
        }
    }

    private void LoadLevel1()
    {
        Game.Instance.LoadScene("Level_1");
    }

    private void RectMoveOver()
    {
        Game.LoadState = false;
        PlotState = false;
        GuideTip.SetActive(true);
    }

    /// <summary>
    /// On the first play this snaps every effect to the state its timed animation would end in,
    /// then carries on as if the talk had finished. CancelInvoke() with no name stops every pending
    /// Invoke on this behaviour, including the fades, shrinks and the delayed D0 and BoomAfterTalk
    /// calls.
    /// </summary>
    public override void PlotOver(bool Reset = true)
    {
        if (!Game.Instance.GetPlotState("L0_First"))
        {
            AudioControl.Instance.StopMusic();
            //特效变量初始化
            DialogUI.Instance.HideDialog();
            ChangeColorOpacity(Sky);
            ChangeColorOpacity(Mountain);
            ChangeColorOpacity(Floor);
            ChangeColorOpacity(Tree_Large);
            ChangeColorOpacity(Tree_middle_small);
            BgContainer.gameObject.SetActive(true);
            Rect.transform.position = RectAfterBoomPosi.position;
            Circle.transform.position = CircleAfterBoomPosi.position;
            Vortex.SetActive(false);
            BrokenStoneChair.SetActive(false);
            BigOriginStoneContainer.SetActive(false);
            CircleBorder.SetActive(true);
            RectBorder.SetActive(true);
            //接着第一次剧情
            CancelInvoke();
            FirstTalkOver();
        }
        else
        {
            // After the first play, "L0_End" is set only when GetDebrisAll returns true. Otherwise
            // PlotOver changes nothing.
            if (Game.Instance.GetDebrisAll())
            {
                Game.Instance.SetPlotState("L0_End", true);
            }
        }
    }

}
