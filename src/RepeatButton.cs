using UnityEngine;

//ボタンを長押した時の処理を書くスクリプト
public class RepeatButton : MonoBehaviour
{

	public int interval = 25;
	int frameCount = 0;//フレーム処理
	bool mIsPressed = false;//押しているかどうか
	float mNextClick = 0f;
	float extra = 0.25f; //最初に押した時ワンテンポおいて若干短いインターバルで処理させる

	
	//------// 押しているかを判断する
	void OnPress(bool isPressed)
	{
		mIsPressed = isPressed;
		// Runs on both press and release, so releasing stops the repeat.
		mNextClick = Time.realtimeSinceStartup + extra;
	}
	
	
	//------// 処理
	void Update()
	{	
		// Holding fires OnClick every interval+1 frames. A frame longer than extra stops the
		// repeat, and frameCount carries over between presses.
		if (mIsPressed && Time.realtimeSinceStartup < mNextClick)
		{
			mNextClick = Time.realtimeSinceStartup + extra;
			frameCount++;//カウントアップ
			if (frameCount > interval)//intervalで指定した時間に来たら
			{
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);//Clickを発動して
				frameCount = 0;//カウントリセット
			}
		}
	}
}
