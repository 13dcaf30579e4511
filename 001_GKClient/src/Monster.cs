/*
 * Plays a monster's idle or attack animation by setting Animator triggers. ShowState gets the
 * attacker's start tile and the monster's tile, picks one of six directions from them, and mirrors
 * left-facing directions with a negative x scale.
 */
using UnityEngine;

public class Monster : MonoBehaviour
{
    public enum Direction
    {
        topleft,  // 左上
        top,      // 上
        topright, // 右上
        bottomleft,  // 左下
        bottom,      // 下
        bottomright, // 右下
    }

    public GKClient.MonsterVO monsterVO;
    public Animator animator;

    public virtual void ShowState(int startX, int startY, int x, int y, int state)
    {
        // The scale is reset on every call, so mirroring from an earlier left-facing attack
        // doesn't carry over.
        transform.localScale = new Vector3(1, 1, 1);
        if (state == 0)
        {
            animator.SetTrigger("idle");
        }
        else
        {
            Direction direction = Direction.bottomright;
            // In the same column, an even row difference picks straight top or bottom and an odd
            // one picks topright or bottomright. Example: startY 3, y 6 gives 3, odd, so topright.
            // The same tile falls to the else branch with 0 and gives bottom.
            if (startX == x)
            {
                //竖向
                if (startY - y < 0)
                {
                    if ((y - startY) % 2 == 0)
                    {
                        direction = Direction.top;
                    }
                    else
                    {
                        direction = Direction.topright;
                    }
                }
                else
                {
                    if ((startY - y) % 2 == 0)
                    {
                        direction = Direction.bottom;
                    }
                    else
                    {
                        direction = Direction.bottomright;
                    }
                }
            }

            // When the columns differ, these tests replace the default. Example: startX 5, x 3,
            // startY 2, y 4 gives topright, so "attack_tr" plays unmirrored.
            if (startX > x && startY < y) direction = Direction.topright;
            if (startX > x && startY > y) direction = Direction.bottomright;
            if (startX < x && startY < y) direction = Direction.topleft;
            if (startX < x && startY > y) direction = Direction.bottomleft;

            if (startX > x && startY == y) direction = Direction.bottomright;
            if (startX < x && startY == y) direction = Direction.bottomleft;

            switch (direction)
            {
                // topleft and bottomleft reuse the right-facing triggers, flipped by the x scale
                // of -1.
                case Direction.topleft:
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                        animator.SetTrigger("attack_tr");
                    }
                    break;
                case Direction.top:
                    {
                        animator.SetTrigger("attack_t");
                    }
                    break;
                case Direction.topright:
                    {
                        animator.SetTrigger("attack_tr");
                    }
                    break;
                case Direction.bottomleft:
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                        animator.SetTrigger("attack");
                    }
                    break;
                case Direction.bottom:
                    {
                        animator.SetTrigger("attack_b");
                    }
                    break;
                case Direction.bottomright:
                    {
                        animator.SetTrigger("attack");
                    }
                    break;
            }

        }


    }
}
