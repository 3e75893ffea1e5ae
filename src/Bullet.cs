/*
 * Handles trigger contacts with barrier, coin or dollar objects, and only while the game state is
 * gaming. A barrier stops this object's tweens and tells the player manager. A coin or dollar
 * pickup returns this object to the pool and adds to the matching total. The picked-up object then
 * flies toward its UI counter while it scales. When the scale tween ends, the object is destroyed
 * and the counter does a short bounce.
 */
using UnityEngine;
using DG.Tweening;

public class Bullet : MonoBehaviour
{
	
	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "barrier" && GameManager.instance.GetGameState() == GameState.gaming)
		{
			transform.DOKill();
			PlayerManager.instance.OnBarrier();
		}
		else if(col.tag == "coin" && GameManager.instance.GetGameState() == GameState.gaming)
		{
			transform.DOKill();
			MediaManager.instance.ShowParticle("effect/coin_huangse",col.transform.position);
			MediaManager.instance.PlayAudio("get");
            ObjectPool.instance.ReturnObject(gameObject);
			GameManager.instance.CoinCount(1);
		
			// Spins the collected coin much faster than its usual 200 while it flies off.
			col.transform.GetComponent<CoinSelfRotate>().speed = 1200;

			// The scale ends at 0.5 s and the move takes 0.7 s, so DOKill stops the move before
			// Destroy.
			col.transform.DOScale(new Vector3(1.5f,1.5f,1.5f), 0.5f).OnComplete(()=>{      
				col.transform.DOKill();
				Destroy(col.gameObject);
				UIManager.instance.coin_trans.DOKill();

				MediaManager.instance.PlayAudio("get");
				UIManager.instance.coin_trans.DOScale(new Vector2(1.2f,1.2f), 0.1f).OnComplete(()=>{      
					UIManager.instance.coin_trans.DOScale(new Vector2(1f,1f), 0.1f);  
				});  
			});
			col.transform.DOMove(UIManager.instance.coin_pos,0.7f);
			// Turning off the collider stops the flying coin from firing more trigger contacts.
			col.transform.GetComponent<BoxCollider>().enabled = false;
		}
		else if(col.tag == "dollar" && GameManager.instance.GetGameState() == GameState.gaming)
		{
			transform.DOKill();
			MediaManager.instance.PlayAudio("get");
			MediaManager.instance.ShowParticle("effect/coin_huangse",col.transform.position);
            ObjectPool.instance.ReturnObject(gameObject);
            // Formatting to two decimals and parsing back rounds the award, e.g. 0.0734 becomes
            // "0.07", then 0.07.
            GameManager.instance.dollar += float.Parse(UnityEngine.Random.Range(0.05f,0.1f).ToString("f2"));
			col.transform.DOScale(new Vector3(0.5f,0.5f,0.5f), 0.5f).OnComplete(()=>{      
				col.transform.DOKill();
				UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1.3f,1.3f), 0.1f).OnComplete(()=>{      
					// The text changes between the grow and shrink steps of the bounce.
					UIManager.instance.game_dollar_text.text = "$"+GameManager.instance.dollar;
					UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1f,1f), 0.1f);  
				});  
				Destroy(col.gameObject);
			});
			col.transform.DOMove(PointVec2ToVec3(UIManager.instance.game_dollar_text.transform.position,20),0.7f);
			col.transform.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Divides pixels by the screen size to get viewport coordinates, e.g. (960,540) on 1920x1080
	/// gives (0.5,0.5,20), the view's centre 20 units ahead.
	/// </summary>
	public Vector3 PointVec2ToVec3(Vector2 vec2,float z)
	{
		Vector3 vec3 = new Vector3(vec2.x / Screen.width,vec2.y / Screen.height, z);
		return Camera.main.ViewportToWorldPoint(vec3);
	}

}
