/*
 * Floating reward icon, animated in three timed phases in Update. It rises 350 units over 0.3
 * seconds, bobs in place for 1 second, then for 1.3 seconds moves towards EndPosition while
 * shrinking, and fades out once near it. After the last phase it tells the play scene, once, to
 * refresh the amount for its Type. It destroys itself 0.5 seconds after the phases end. Type must
 * be set before Start, because Start picks the sprite from it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PropCoinGetTip : MonoBehaviour
{
    public PropCoinGetSprite[] PropCoinGetSprites;
    public Image Icon;

    [HideInInspector] public PropCoinGetType Type;
    [HideInInspector] public Vector3 EndPosition;

    float moveToStayPointTime = 0.3f;
    float stayTime = 1;
    float moveToEndPointTime = 1.3f;

    float curMoveToStayPointTime;
    float curStayTime;
    float curMoveToEndPointTime;

    Vector3 stayPoint;

    Vector3 lastScale = new Vector3(0.4f, 0.4f, 0.4f);
    Vector3 endScale = new Vector3(1.3f, 1.3f, 1.3f);

    Image[] childImages;
    bool sendMessage;

    void Start()
    {
        Icon.sprite = GetPropCoinSprite(Type);
        Destroy(gameObject, moveToStayPointTime + stayTime + moveToEndPointTime + 0.5f);
        childImages = new Image[transform.childCount];
        for (int i = 0; i < childImages.Length; i++)
        {
            childImages[i] = transform.GetChild(i).GetComponent<Image>();
        }
    }

    void Update()
    {
        if (curMoveToStayPointTime < moveToStayPointTime)
        {
            curMoveToStayPointTime += Time.deltaTime;
            // The rise speed is 350 / 0.3, about 1167 units per second; stayPoint is updated every
            // frame, so the bob centres on where the rise ended.
            transform.localPosition += new Vector3(0, 350f / moveToStayPointTime * Time.deltaTime, 0);
            stayPoint = transform.localPosition;
        }
        else if (curStayTime < stayTime)
        {
            curStayTime += Time.deltaTime;
            // Bobs by ±20 units at 15 radians per second, about 2.4 cycles per second.
            transform.localPosition = stayPoint + new Vector3(0, 20 * Mathf.Sin(Time.time * 15f), 0);
        }
        else if (curMoveToEndPointTime < moveToEndPointTime)
        {
            curMoveToEndPointTime += Time.deltaTime;
            // Within 10 units of the end, the icon grows towards 1.3 scale and each child's alpha
            // moves 10% closer to 0 per frame; farther away, it shrinks towards 0.4 and covers 10%
            // of the remaining gap per frame.
            if (Vector3.Distance(EndPosition, transform.localPosition) <= 10)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, endScale, 0.1f);
                for (int i = 0; i < childImages.Length; i++)
                {
                    childImages[i].color = new Color(childImages[i].color.r, childImages[i].color.g, childImages[i].color.b,
                        Mathf.Lerp(childImages[i].color.a, 0, 0.1f));
                }
            }
            else
            {
                transform.localScale = Vector3.Lerp(transform.localScale, lastScale, 0.1f);
                transform.localPosition = Vector3.LerpUnclamped(transform.localPosition, EndPosition, 0.1f);
            }
        }
        else
        {
            if (!sendMessage)
            {
                sendMessage = true;
                PlayScene.instance.UpdateUIAmount(Type);
            }
        }
    }

    Sprite GetPropCoinSprite(PropCoinGetType type)
    {
        // First throws if PropCoinGetSprites has no entry for the type.
        return PropCoinGetSprites.First(p => p.Type == type).Image;
    }
}
