/*
 * Casts a ray forward from this object every frame and scales Line along y so it reaches the first
 * thing hit, placing FXef near that point. Untagged-bullet hits are handled by tag: barriers are
 * reparented, lifted and destroyed with a firework, while coins and dollars add to the game totals
 * and fly toward their UI counters before being destroyed. Each handled object's collider is
 * disabled at once, so rays in later frames pass through it while its tweens run. With no hit, the
 * line uses a fixed length.
 */
using UnityEngine;
using DG.Tweening;

public class XLine : MonoBehaviour
{

    public GameObject Line;
    public GameObject FXef;
	
	// Update is called once per frame
	void Update ()
	{
	    RaycastHit hit;
	    // Only y is set per case; if the hit is tagged bullet it stays 0, so the line collapses
	    // for that frame.
	    Vector3 theScale = new Vector3();
	    theScale.x = 1;
        theScale.z = 1;
        if (Physics.Raycast(transform.position,transform.forward, out hit))
        {
            if (hit.collider.tag.Equals("bullet") == false)
            {
                Debug.DrawLine(transform.position, hit.point);
                // A hit 10 units away gives a y scale of 9.8.
                theScale.y = (hit.distance - 0.2f);
                FXef.transform.localPosition = new Vector3(0, 0, hit.point.z + 2);
                FXef.SetActive(true);
                if (hit.collider.tag.Equals("barrier"))
                {
                    hit.collider.transform.SetParent(GameManager.instance.transform);
                    // The callbacks capture this frame's hit, so they still target the same
                    // collider when the tween ends.
                    hit.collider.transform.DOLocalMoveY(2.5f, 0.4f).OnComplete(() =>
                    {
                        Transform effect = MediaManager.instance.ShowParticle("effect/FireworkRed",
                            hit.collider.transform.position);
                        effect.DOScaleX(3, 2).OnComplete(() =>
                        {
                            Destroy(effect.gameObject);
                        });
                        Destroy(hit.collider.gameObject);
                    });
                    hit.collider.transform.GetComponent<MeshCollider>().enabled = false;

                }
                else if (hit.collider.tag.Equals("coin"))
                {
                    MediaManager.instance.ShowParticle("effect/coin_huangse", hit.collider.transform.position);
                    MediaManager.instance.PlayAudio("get");
                    GameManager.instance.CoinCount(1);
                    // The target is read once at pickup time.
                    Vector3 movePos = UIManager.instance.coin_pos;

                    hit.collider.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f).OnComplete(() =>
                    {
                        MediaManager.instance.PlayAudio("get");
                        // Kills the still-running DOMove on this transform before the object is
                        // destroyed.
                        hit.collider.transform.DOKill();
                        Destroy(hit.collider.gameObject);
                        // Restarts the counter pulse from its current scale instead of stacking
                        // scale tweens.
                        UIManager.instance.coin_trans.DOKill();
                        hit.collider.transform.GetComponent<CoinSelfRotate>().speed = 1200;
                        UIManager.instance.coin_trans.DOScale(new Vector2(1.2f, 1.2f), 0.1f).OnComplete(() =>
                        {
                            UIManager.instance.coin_trans.DOScale(new Vector2(1f, 1f), 0.1f);
                        });
                    });
                    hit.collider.transform.DOMove(movePos, 0.7f);
                    hit.collider.transform.GetComponent<BoxCollider>().enabled = false;
                }
                else if (hit.collider.tag.Equals("dollar"))
                {
                    MediaManager.instance.PlayAudio("get");
                    MediaManager.instance.ShowParticle("effect/coin_huangse", hit.collider.transform.position);
                    // Rounds the random bonus to two decimals, so 0.0734 becomes "0.07" and adds
                    // 0.07.
                    GameManager.instance.dollar += float.Parse(Random.Range(0.03f, 0.1f).ToString("f2"));
                    // Targets the world point 20 units in front of the camera that sits under the
                    // dollar text.
                    Vector3 movePos = PointVec2ToVec3(UIManager.instance.game_dollar_text.transform.position,20);
                    hit.collider.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f).OnComplete(() =>
                    {
                        hit.collider.transform.DOKill();
                        UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1.3f, 1.3f), 0.1f).
                            OnComplete(() =>
                            {
                            // The label is updated at the peak of the pulse and shows the total
                            // including this pickup.
                            UIManager.instance.game_dollar_text.text = "$" + GameManager.instance.dollar;
                                UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1f, 1f), 0.1f);
                            });
                        Destroy(hit.collider.gameObject);
                    });
                    hit.collider.transform.DOMove(movePos, 0.7f);
                    hit.collider.transform.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
        else
        {
            // With nothing hit, the line is a fixed 26.5 long and the effect sits at z 27.
            theScale.y = 26.5f;
            FXef.transform.localPosition = new Vector3(0, 0, 27);
        }
        Line.transform.localScale = theScale;
       
	}

    public Vector3 PointVec2ToVec3(Vector2 vec2, float z)
    {
        // Dividing by screen size gives viewport coordinates, so (960, 540) on a 1920x1080 screen
        // becomes (0.5, 0.5, z).
        Vector3 vec3 = new Vector3(vec2.x / Screen.width, vec2.y / Screen.height,z);
        return Camera.main.ViewportToWorldPoint(vec3);
    }
}
