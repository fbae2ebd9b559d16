/*
 * Runs the claw machine as a state machine on step, advanced each frame in Update. Step 0 waits, 1
 * resets the jaws and drops any held doll, 2 lowers the sling, 3 opens then closes the jaws, 4
 * raises the sling and may drop the doll, 5 moves back to the start, and 6 opens the jaws over the
 * box and counts one grab. Other components share this state through the static Instance and its
 * public fields, and they change step themselves: DetectPoint calls SetChildObj and sets step 3,
 * LeftClipHand sets leftDoll and clears leftHold, and CollectBox sets steps 0 and 1. Hold starts
 * both jaws closing.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputControllClip : MonoBehaviour
{
    public GameObject detectPoint;

    public RectTransform leftClipTransform;//两个夹子

    public RectTransform rightClipTransform;

    public RectTransform slingRectTrandform;

    private GameObject _leftDoll;

    private GameObject _rightDoll;

    public float clipStartPosX;

    public HingeJoint2D leftHJoint;

    public HingeJoint2D rightHJoint;

    public GameObject Dolls;

    public GameObject clipHandTr;

    public Rigidbody2D leftRigd;

    public Rigidbody2D rightRigid;

    /// <summary>
    /// Drop threshold used by LostJudge, overwritten per doll with its SuccessRate in SetChildObj.
    /// </summary>
    public float lostChance = 0.9f;

    public float holdSpeed = 200;

    public float moveSpeed = 200;

    public float holdForce = 15000;

    public float MAX_CLIP_LENGTH = 1000;

    public float MIN_CLIP_LENGTH = 200;

    public int MAX_HOLD_TIME = 6;

    public float MIN_LOST_POSX = -300;

    public GameObject dollObj;

    public AudioPlyer audioPlayer;

    private int failTime = 0;

    public int holdTime = 0;

    public int step = 0;

    private static InputControllClip _instance;

    public bool judgeLost = false;//防止lostJudge一直执行

    public bool described = false;//防止叙述重复

    public bool unstuck = false;

    public bool stucking = false;

    public bool leftMove = false;//是否左移动

    public bool rightMove = false;//是否右移动

    public bool leftHold = false;//正在放下

    public bool rightHold = false;

    public bool leftRelease = false;//正在生卡

    public bool rightRelease = false;

    public bool _hold = false;//每次推出完后改为true，夹子掉下去后更为false

    public bool _release = false;//每次推出完后改为true，夹子掉下去后更为false

    public bool exit = false;//是否满足退出条件

    public GameObject leftDoll
    {
        get
        {
            return _leftDoll;
        }
        set
        {
            _leftDoll = value;
            // Counts a failure when the right jaw reports a doll other than the left jaw's while
            // Hold is true, and ends lowering by moving step 2 to 3.
            if (rightDoll != null && rightDoll != leftDoll && Hold == true)
            {
                failTime++;
                if (step == 2)
                {
                    step = 3;
                }
            }
        }
    }
    public GameObject rightDoll
    {
        get
        {
            return _rightDoll;
        }
        set
        {
            _rightDoll = value;
            // Same condition as the leftDoll setter, run when the right jaw reports.
            if (rightDoll != null && rightDoll != leftDoll && Hold == true)
            {
                failTime++;
                if (step == 2)
                {
                    step = 3;
                }
            }
        }
    }
    public bool Hold
    {
        get
        {
            return _hold;
        }

        set
        {
            // Acts only on a change: false to true starts both jaws closing in Update, and true to
            // false stops them.
            if (_hold == false && value == true)
            {
                _hold = value;
                leftHold = true;
                rightHold = true;
            }
            if (value == false && _hold == true)
            {
                _hold = value;
                leftHold = false;
                rightHold = false;
            }
        }
    }
    public bool Release
    {
        get
        {
            return _release;
        }

        set
        {
            // Both branches end with _release equal to the assigned value.
            if (value == true && _release == false)
            {
                _release = value;
            }
            if (value != _release)
            {
                _release = value;
            }
        }
    }

    public static InputControllClip Instance
    {
        get
        {
            return _instance;
        }
    }

    void Start()
    {
        // Instance stays null until this Start runs.
        _instance = this;
        clipStartPosX = transform.localPosition.x;
        // Rotation time is a twentieth of the z angle, clamped to two seconds, e.g. 30 degrees
        // take 1.5 s and 350 degrees take the full 2 s.
        clipHandTr.transform.DORotate(Vector3.zero, Mathf.Clamp(Mathf.Abs(clipHandTr.transform.rotation.eulerAngles.z / 20), 0, 2), RotateMode.Fast);
        // Integer division of coins by the cost per grab, e.g. 25 coins at 10 each allow 2 grabs.
        MAX_HOLD_TIME = GameDataManager.Instance.coinNum / GameDataManager.Instance.clipCoin;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Opens the exit dialog only when no prompt, result, tip animation or dialog is
            // showing. A second Escape closes the dialog, and after a loss Escape leaves the
            // scene.
            if (!DollModelGameManager.Instance.isPrompt && !DollModelGameManager.Instance.gameFail && !DollModelGameManager.Instance.gameSuccess && !DollModelGameManager.Instance.tipOp.rockerMove && !DollModelGameManager.Instance.tipOp.btnMove && !exit)
            {
                exit = true;
                GameManager.instance.ExitModelScene();
            }
            else if (exit)
            {
                GameManager.instance.CloseExit();
            }
            else if (DollModelGameManager.Instance.gameFail)
            {
                GameManager.instance.ExitScene();
            }
        }

        // Closing jaws rotate toward each other at holdSpeed degrees per second.
        if (leftHold == true)
        {
            leftClipTransform.Rotate(0, 0, holdSpeed * Time.deltaTime);
        }
        if (rightHold == true)
        {
            rightClipTransform.Rotate(0, 0, -holdSpeed * Time.deltaTime);
        }

        if (leftHold == true)
        {
            // localEulerAngles runs from 0 to 360, so the left jaw stops at 30 degrees and the
            // right at 330 or below, which is -30. LeftClipHand can stop the left jaw earlier when
            // it touches the held doll.
            if (leftClipTransform.localEulerAngles.z < 180)
            {
                if (leftClipTransform.localEulerAngles.z >= 30)
                {
                    leftHold = false;
                }
            }
        }
        if (rightHold == true)
        {
            if (rightClipTransform.localEulerAngles.z > 180)
            {
                if (rightClipTransform.localEulerAngles.z <= 330)
                {
                    rightHold = false;
                }
            }
        }

        // Step 0 skips the state machine, but the jaw rotation above still runs.
        if (step == 0)//游戏结束
        {
            return;
        }

        if (step == 1)//恢复
        {
            if (described == true)
            {
                described = false;
            }

            if (unstuck == true)
            {
                unstuck = false;
            }

            // Resets both jaws to open before the next grab.
            if (leftClipTransform.localEulerAngles.z != 0 || rightClipTransform.localEulerAngles.z != 0)
            {
                leftClipTransform.localEulerAngles = Vector3.zero;
                rightClipTransform.localEulerAngles = Vector3.zero;
            }

            // A doll still held on reset is dropped as a trigger. If all grabs are used, the game
            // waits in step 0 until WaitToJudge returns to step 1 after 2.5 s.
            if (dollObj != null)
            {
                dollObj.GetComponent<PolygonCollider2D>().isTrigger = true;
                ReleaseObj();

                if (holdTime >= MAX_HOLD_TIME)
                {
                    step = 0;
                    StartCoroutine("WaitToJudge");
                }
            }

            if (judgeLost == true)
            {
                judgeLost = false;
            }
        }

        if (step == 2)//推出
        {
            if (described == true)
            {
                described = false;
            }

            ClipVerticalMove(1);

            // Reaching full length opens the jaws via ClipUnstuck; unstuck keeps it from starting
            // twice, and step 1 clears it.
            if (slingRectTrandform.sizeDelta.y >= MAX_CLIP_LENGTH && unstuck == false)
            {
                step = 3;
                unstuck = true;
                slingRectTrandform.sizeDelta = new Vector2(200, MAX_CLIP_LENGTH);
                StartCoroutine(ClipUnstuck());
            }
        }

        if (step == 3)
        {
            // Step 3 can also be entered by DetectPoint or the doll setters, so the opening
            // coroutine starts here if step 2 did not start it.
            if (unstuck == false)
            {
                unstuck = true;
                StartCoroutine(ClipUnstuck());
            }

            // Hold becomes true once ClipUnstuck has opened the jaws. When both jaws have then
            // stopped closing, the claw starts rising and Hold is cleared.
            if (leftHold == false && rightHold == false && Hold == true)
            {
                Hold = false;
                ToNextStep();
                audioPlayer.AudioPlay(17);
            }
        }

        if (step == 4)//抓取
        {
            // described makes the doll description play once per grab; steps 1 and 2 clear it.
            if (described == false)
            {
                described = true;
                if (dollObj != null)
                {
                    audioPlayer.DescribeDoll(RandomDollByPos.Instance.ReturnIndexOfDollInDataList(dollObj));
                }
            }

            if (dollObj != null)
            {
                // A doll that slips more than 250 units from the detect point is let go.
                if (Vector3.Distance(dollObj.transform.localPosition, detectPoint.transform.localPosition) > 250)
                    ReleaseObj();
            }
            // Raises 1.5 times as fast as it lowered.
            ClipVerticalMove(-1.5f);

            if (slingRectTrandform.sizeDelta.y <= MIN_CLIP_LENGTH)
            {
                ToNextStep();
            }

            // judgeLost makes LostJudge start only once per rise; step 1 clears it.
            if (judgeLost == false)
            {
                judgeLost = true;
                StartCoroutine(LostJudge());
            }
        }

        if (step == 5)//移动到盒子
        {
            ClipHorizontalMove(-2);
            // Once back at the start x, the jaws open over the box in step 6 and both move flags
            // are cleared.
            if (slingRectTrandform.localPosition.x <= clipStartPosX)
            {
                slingRectTrandform.localPosition = new Vector3(clipStartPosX, slingRectTrandform.localPosition.y, slingRectTrandform.localPosition.z);//恢复横向值
                ToNextStep();
                leftRelease = true;
                rightRelease = true;
                Release = true;
                Hold = false;

                if (leftMove == true || rightMove == true)
                {
                    leftMove = false;
                    rightMove = false;
                }
            }
        }

        if (step == 6)//下降
        {
            if (leftRelease == true)
            {
                // Jaws open at half speed. The left stops when its angle wraps below 0 to above
                // 180, the right when it wraps past 360 to below 180.
                leftClipTransform.Rotate(0, 0, -holdSpeed * 0.5f * Time.deltaTime);
                if (leftClipTransform.localEulerAngles.z > 180)
                {
                    leftRelease = false;
                }
            }
            if (rightRelease == true)
            {
                rightClipTransform.Rotate(0, 0, holdSpeed * 0.5f * Time.deltaTime);
                if (rightClipTransform.localEulerAngles.z < 180)
                {
                    rightRelease = false;
                }
            }

            // Both jaws open ends the grab: back to step 1 with one more grab used.
            if (!leftRelease && !rightRelease)
            {
                step = 1;
                holdTime++;
            }
        }
    }

    public void ToNextStep()
    {
        step++;
    }

    public void ToStepTwo()
    {
        step = 2;
    }

    //lost部分
    IEnumerator WaitToJudge()
    {
        yield return new WaitForSeconds(2.5f);
        step = 1;
    }

    /// <summary>
    /// Decides once per rise whether the doll falls. Range(0, 11) gives 0 to 10, and the doll drops
    /// when that exceeds lostChance times 10, e.g. 0.9 drops only on 10, one chance in 11.
    /// </summary>
    IEnumerator LostJudge()
    {
        yield return 0;
        int lsRate = UnityEngine.Random.Range(0, 11);
        if (lsRate > lostChance * 10 && dollObj != null)
        {

            // Distance still left to travel: sling length above the minimum plus horizontal
            // distance to MIN_LOST_POSX. E.g. length 800, minimum 200, x 100 and limit -300 give
            // 1000, so the doll drops after 20 to 980 units.
            float maxLength = slingRectTrandform.sizeDelta.y - MIN_CLIP_LENGTH + (slingRectTrandform.localPosition.x - MIN_LOST_POSX);
            float tempPosX = slingRectTrandform.localPosition.x;
            if (tempPosX < MIN_LOST_POSX)
            {
                maxLength = slingRectTrandform.sizeDelta.y - MIN_CLIP_LENGTH;
            }
            float tempSizeY = slingRectTrandform.sizeDelta.y;
            float lostDistance = UnityEngine.Random.Range(20, maxLength - 20);
            float moveDistance = 0;

            while (moveDistance < lostDistance)
            {
                // Travel so far is how much the sling shortened plus how far it moved left; the
                // loop quits if the doll was released meanwhile.
                moveDistance = (tempSizeY - slingRectTrandform.sizeDelta.y) + (tempPosX - slingRectTrandform.localPosition.x);
                yield return 0;
                if (dollObj == null)
                    yield break;
            }

            // The dropped doll becomes solid again, and Hold = true closes the empty jaws.
            dollObj.GetComponent<PolygonCollider2D>().isTrigger = false;
            ReleaseObj();
            Hold = true;
            audioPlayer.AudioPlay(14);
        }
        yield return 0;
    }

    /// <summary>
    /// Stops the WaitToJudge started by name in step 1, cancelling its return to step 1.
    /// </summary>
    public void StopJudge()
    {
        StopCoroutine("WaitToJudge");
    }

    //夹子移动部分
    public void ClipHorizontalMove(float index)
    {
        // The sign of index sets the direction flags. The move is moveSpeed times index per
        // second, e.g. 200 and -2 give -8 units in a 0.02 s frame, and x is then clamped between
        // the start x and 270.
        if (index > 0)
        {
            rightMove = true;
            leftMove = false;
        }
        if (index < 0)
        {
            rightMove = false;
            leftMove = true;
        }
        if (index == 0)
        {
            rightMove = false;
            leftMove = false;
        }
        transform.localPosition += new Vector3(moveSpeed * Time.deltaTime * index, 0, 0);
        if (transform.localPosition.x < clipStartPosX)
        {
            transform.localPosition = new Vector3(clipStartPosX, transform.localPosition.y, transform.localPosition.z);
        }
        if (transform.localPosition.x > 270)
        {
            transform.localPosition = new Vector3(270, transform.localPosition.y, transform.localPosition.z);
        }
    }

    public void ClipVerticalMove(float index)
    {
        // Grows or shrinks the sling height by index times moveSpeed per second and clamps it to
        // the minimum and maximum length, resetting width to 200 when clamped.
        slingRectTrandform.sizeDelta += new Vector2(0, index * moveSpeed * Time.deltaTime);

        if (slingRectTrandform.sizeDelta.y < MIN_CLIP_LENGTH)
        {
            slingRectTrandform.sizeDelta = new Vector2(200, MIN_CLIP_LENGTH);
        }
        if (slingRectTrandform.sizeDelta.y > MAX_CLIP_LENGTH)
        {
            slingRectTrandform.sizeDelta = new Vector2(200, MAX_CLIP_LENGTH);
        }
    }

    public void SetChildObj(GameObject obj)
    {
        // Gives the claw the doll: it is parented to the hand with zero gravity, and lostChance is
        // taken from the first dollDataList entry whose Name matches. With no match, the previous
        // value stays.
        dollObj = obj;
        obj.transform.SetParent(clipHandTr.transform);

        List<DollData> tempList = RandomDollByPos.Instance.dollDataList;
        for (int i = 0; i < tempList.Count; i++)
        {
            if (obj.name == tempList[i].Name)
            {
                lostChance = tempList[i].SuccessRate;
                break;
            }
        }

        obj.GetComponent<Rigidbody2D>().gravityScale = 0;
        obj.GetComponent<Rigidbody2D>().isKinematic = false;
    }

    public void ReleaseObj()
    {
        if (dollObj != null)
        {
            // dollPosChild and dollPos are read as parallel arrays: the doll returns under the
            // slot holder at the same index, and if none matches it keeps its parent.
            GameObject[] tempPos = RandomDollByPos.Instance.dollPosChild; //坑位，查找其父物体对应的位置
            for (int i = 0; i < tempPos.Length; i++)
            {
                if (dollObj == tempPos[i])
                {
                    dollObj.transform.SetParent(RandomDollByPos.Instance.dollPos[i].transform);
                    break;
                }
            }

            dollObj.GetComponent<Rigidbody2D>().gravityScale = 1;
            // SetSpeed freezes the dropped doll for a second after two seconds so it settles.
            dollObj.GetComponent<DollSpeed>().SetSpeed();
            dollObj.GetComponent<Rigidbody2D>().isKinematic = false;

            dollObj = null;
        }
    }

    IEnumerator ClipUnstuck()
    {
        stucking = true;
        while (true)
        {
            leftClipTransform.Rotate(0, 0, -60 * Time.deltaTime);
            rightClipTransform.Rotate(0, 0, 60 * Time.deltaTime);

            // Opens the jaws at 60 degrees per second until the right jaw passes 20; Hold = true
            // then closes them again.
            if (rightClipTransform.localEulerAngles.z > 20)
            {

                break;
            }
            yield return 0;
        }
        Hold = true;
        stucking = false;
        if (step == 2)
        {
            step = 3;
        }
    }

    public void AddHoldTime()
    {
        // Recomputes the grab limit from the current coins and starts counting grabs again from
        // step 1.
        MAX_HOLD_TIME = GameDataManager.Instance.coinNum / GameDataManager.Instance.clipCoin;
        holdTime = 0;
        step = 1;
    }
}
