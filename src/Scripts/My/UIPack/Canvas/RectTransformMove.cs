/*
 * Slides a RectTransform's anchored position between startPos and endPos at moveSpeed units per
 * second. Start fills in whichever end was left at zero from the current position and then places
 * the element at startPos. open heads to endPos, close goes back to startPos, and Update moves the
 * element only while a move is running.
 */
using UnityEngine;
/// <summary>
/// RectTransformの移動。
/// </summary>
public class RectTransformMove : MonoBehaviour
{

    /// <summary>
    /// defaultPosIsEndPosがfalseの時、未指定で現在位置が自動設定される
    /// </summary>
    [Tooltip("defaultPosIsEndPosがfalseの時、未指定で現在位置が自動設定される")]
    public Vector2 startPos;
    /// <summary>
    /// defaultPosIsEndPosがtrueの時、未指定で現在位置が自動設定される
    /// </summary>
    [Tooltip("defaultPosIsEndPosがtrueの時、未指定で現在位置が自動設定される")]
    public Vector2 endPos;
    /// <summary>
    /// 現在の位置を終了位置として使う。falseで現在の位置をスタート位置として使う
    /// </summary>
    [Tooltip("現在の位置を終了位置として使う。falseで現在の位置をスタート位置として使う")]
    public bool defaultPosIsEndPos = true;
    public float moveSpeed = 1000f;
    /// <summary>
    /// 未指定で自動追加される。マニュアル追加したい時に利用
    /// </summary>
    [Tooltip("未指定で自動追加される。マニュアル追加したい時に利用")]
    public RectTransform rect;
    private bool move_on;
    private int dir = 1;

    void Start()
    {
        if (rect == null)
        {
            rect = gameObject.GetComponent<RectTransform>();
        }
        if (defaultPosIsEndPos)
        {
            // A zero vector counts as unset, so an intended end of exactly (0,0) is replaced by
            // the current position.
            if (endPos == Vector2.zero)
            {
                endPos = rect.anchoredPosition;
            }
        }
        else
        {
            if (startPos == Vector2.zero)
            {
                startPos = rect.anchoredPosition;
            }
        }
        rect.anchoredPosition = startPos;
    }

    void Update()
    {
        move();
    }
    public void close()
    {

        moveStart();
        // dir is set even when moveStart returns early, so calling close during an open turns the
        // running move around.
        dir = -1;
    }
    public void open()
    {
        moveStart();
        dir = 1;
    }
    void moveStart()
    {
        if (move_on)
        {
            //既に実行中であれば、何もしない。
            return;
        }
        move_on = true;
    }

    void moveEnd()
    {
        move_on = false;
    }
    void move()
    {
        if (!move_on)
        {
            return;
        }
        Vector2 target;

        if (dir == 1)
        {
            target = endPos;
        }
        else
        {
            target = startPos;
        }

        // At 1000 units per second and 0.02 s a frame, this covers 20 units; MoveTowards lands
        // exactly on target once within that distance, which lets the equality below end the move.
        rect.anchoredPosition = Vector2.MoveTowards(rect.anchoredPosition, target, moveSpeed * Time.deltaTime);

        
        if (rect.anchoredPosition == target)
        {
            moveEnd();
        }
    }
}
