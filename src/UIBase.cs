/*
 * Base class for UI panels with slide transitions and button binding. Both share isClick to block
 * input while animations run.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using UniRx;

public class UIBase : MonoBehaviour
{
	public Transform current_panel;
	public bool isClick = true;
	public delegate void Callback();

	public void ShowNextPanel(Transform next,Callback finish = null)
	{
		// Panels are compared by name, so a different object with the same name is also ignored.
		if (next.name == current_panel.name)
			return;
		isClick = false;
		// Captures the outgoing panel, because current_panel is reassigned before the slide-out
		// callback runs.
		Transform temp = current_panel;
		current_panel.DOLocalMoveX(Screen.width, 0.3f).OnComplete(() => {
            temp.gameObject.SetActive(false);
            temp.localPosition = new Vector2(0, 0);
			isClick = true;
			if (finish != null)
				finish();
        });
		current_panel = next;
		next.localPosition = new Vector2(-Screen.width, 0);
		next.gameObject.SetActive(true);
		next.DOLocalMoveX(0, 0.28f);
	}

	public void BindButton(ref Button btn,Transform parent,string path,Callback onAsync,Callback onComplete)
	{
		// A null path means the caller has already assigned btn.
		if(path != null)
			btn = parent.Find(path).GetComponent<Button>();
		Button temp_btn = btn;
		// AddTo ties the subscription's lifetime to this component.
		btn.OnClickAsObservable().Where(_ => isClick).Subscribe(_ => {
            isClick = false;
            MediaManager.instance.PlayAudio("tap");
            temp_btn.transform.DOScale(new Vector2(1.2f, 1.2f), 0.05f).OnComplete(() => {
                temp_btn.transform.DOScale(new Vector2(1, 1), 0.05f).OnComplete(() => {
					// With onComplete set, isClick stays false until something sets it true, such
					// as ShowNextPanel finishing.
					if (onComplete != null)
						onComplete();
							else
							isClick = true;
                });
            });

			// onAsync runs at once, before the 0.1-second bounce finishes.
			if(onAsync != null)
				onAsync();
        }).AddTo(this);
	}
}
