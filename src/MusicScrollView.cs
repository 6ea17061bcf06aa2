/*
 * Builds a recycled vertical NGUI list with only enough cell objects to fill the view, plus
 * spares. It moves and refills those cells as the scroll position changes. CreateCellListVertical
 * must run before the per-frame refresh does anything, because until then the data list is null.
 */
using UnityEngine;
using System.Collections;

public class MusicScrollView : MonoBehaviour {

	private ArrayList mDataList;

	public MusicCell svCell;
	private UIScrollView sv;
	private UIWidget scrollRect;

	private ArrayList mCellArray;
	private float baseYPos;

	public int nowIndex;

	void Awake () {
		nowIndex = 0;
		sv = GetComponent<UIScrollView>();
		// The template stays inactive and only its clones are shown.
		svCell.gameObject.SetActive( false );
		
		Debug.Log( "ResetPos: " + this.transform.localPosition );

		mCellArray = new ArrayList();
	}

	//縦スクロール
	public void CreateCellListVertical( ArrayList alist, float scrollPos ){
		//もともとあるUIWidgetを全部消す
		mCellArray.Clear();
		foreach (Transform child in this.transform) {
			//行動確認用
			if( child.gameObject != svCell.gameObject ){
				// The template is kept so it can be cloned again on the next rebuild.
				GameObject.Destroy(child.gameObject);
			}
		}

		//一旦SVのスクロール用コンポーネント
		scrollRect = NGUITools.AddWidget<UIWidget>( this.gameObject, -100 );
		
		//UIWidgetを生成して、セルの大きさとScrollViewの大きさから必要な数を、data配列の数からscrollの大きさを決める
		MusicCell templateCell = svCell.GetComponent<MusicCell>();
		mDataList = alist;
		
		UIPanel panel = GetComponent<UIPanel>();
		// Example: a view 600 high with cells 100 high gives totalHeight 700 and cellMax 7+2 = 9
		// pooled cells.
		float scrollViewHeight = panel.GetViewSize().y;
		
		//一つの大きさ
		float cellHeight = templateCell.Widget.height;
		float totalHeight = scrollViewHeight + cellHeight;
		
		//生成数
		int cellMax = (int)(totalHeight/cellHeight) + 2;
		
		// アイテムの数分コンテンツ領域を確保
		int maxHeight = (int)(cellHeight * alist.Count);
		// The invisible widget spans from 0 down to -maxHeight, so it gives the scroll view bounds
		// for the full list. With 20 items of height 100, it sits at -1000 and is 2000 high.
		scrollRect.height = maxHeight;
		scrollRect.transform.localPosition = new Vector3(0, -maxHeight*0.5f, 0);
		
		//以上スクロールまですが、、、、
		//addWidgetはupDateではなくなっているので、そのままでは使えないので、Cellを生成して、scrollAreaが大きければスクロールバー作る
		
		float scrollNowPos = this.transform.localPosition.y;
		// The offset is read before ResetPosition and the base is read after it, so their
		// difference is the scroll offset to restore.
		sv.ResetPosition();
		baseYPos = this.transform.localPosition.y;
		
		
		//生成数がリスト数より大きければ本来生成しなくて良い
		bool isScrollable = false;
		for( int i = 0; i < alist.Count; i++ ){
			if( i >= cellMax ){
				break;
			}
			GameObject cell = (GameObject)GameObject.Instantiate( svCell.gameObject );
			cell.SetActive(true);
			cell.name = "Cell" + i;
			cell.transform.SetParent( this.transform );
			cell.transform.localScale = Vector3.one;
			
			// TweenPosition の Tween Target を Select_Table に設定する
			UIPlayTween tween = cell.GetComponent<UIPlayTween>();
			tween.tweenTarget = UIManager.sharedInstance.gameObject.transform.Find("Select_Table").gameObject;
			
			UIButton buttonCtrl = cell.GetComponent<UIButton>();
			EventDelegate.Set(buttonCtrl.onClick, UIManager.sharedInstance.click_SongButton);
			
			mCellArray.Add( cell.GetComponent<MusicCell>() );
			
			// Set once the loop reaches index totalHeight/cellHeight (7 in the example), so it
			// needs at least 8 items.
			if( i == (int)(totalHeight/cellHeight) ){
				isScrollable = true;
			}
		}
		Debug.Log( "CreateMusicArray SetScroll" );
		if( isScrollable ){
			float move = scrollNowPos - baseYPos;
			// Keeps the restored offset within the content, for example at most 2000-600 = 1400.
			if( move >= (maxHeight-scrollViewHeight) ){
				move = (maxHeight-scrollViewHeight);
			}
			sv.MoveRelative( new Vector3(0, move,0) );
			Debug.Log( "CreateMusicArray Scroll:" + move + ":" + scrollNowPos );
		}
		
		// The top index is taken again from the restored scroll, as the new list may be shorter.
		nowIndex = GetNewIndex();
		for( int i = 0; i < mCellArray.Count; i++ ){
			SetCellPosition( nowIndex + i );
		}
		if( !isScrollable ){
			// When everything fits, the bounds widget is dropped and the view snaps back to the
			// top.
			Destroy( scrollRect );
			sv.ResetPosition();
		}
		
		sv.OnScrollBar();
		sv.disableDragIfFits = true;
	}

	public void CreateCellListVerticalSamePosition( ArrayList alist ){
		float yPos = this.transform.localPosition.y;
		CreateCellListVertical( alist, yPos );
	}
	
	void SetCellPosition( int index ){
		// Cells are reused round-robin. With 9 cells, data index 10 goes to slot 1 at y = -1000.
		int currentIndex = index % mCellArray.Count;
		MusicCell item = mCellArray[ currentIndex ] as MusicCell;
		// nullはあり得ない
		if( item ) {
			// item高さから位置を決める
			float cellHeight = item.Widget.height;
			float cellPosY = (-cellHeight) * index;
			item.transform.localPosition = new Vector3( 0, cellPosY, 0 );
			
			item.name = "Cell" + index;
			item.SetParam( index, mDataList[ index ] );			
		}
	}
	
	
	// 現在の位置から何番目かを切り出す
	int GetNewIndex() {
		//現在地 / widget.height
		float currentPosY = this.transform.localPosition.y;
		//mCellArrayの大きさで実際のセルの要素数から描画しているセルの位置から個数を引いたもの
		int idx = (int)currentPosY / svCell.Widget.height;
		
		// Clamps the top index to the range from 0 to Count minus the number of cells. Example:
		// position 1050 with height 100 gives 10, and with 20 items and 12 cells that becomes 8.
		// The position is truncated to an int before the division.
		if( idx < 0 ) {
			idx = 0;
		}
		else if ( idx >= mDataList.Count - mCellArray.Count ){
			idx = mDataList.Count - mCellArray.Count;
		}
		return idx;
	}
	
	void UpdateScrollCell() {
		if( mDataList == null )	{	//データリストなければ帰る
			return;
		}
		
		int newIndex = GetNewIndex();
		// Cells are only repositioned when the top row changes, not on every scrolled pixel.
		if( newIndex == nowIndex ) {	// スクロールしていないなら帰る
			return;
		}
		
		for(int i=0; i<mCellArray.Count; i++) {
			SetCellPosition( newIndex + i );
		}
		nowIndex = newIndex;
	}
	
	void Update() {
		// スクロールによって表示のアイテムの切り替え
		UpdateScrollCell();
	}
	
	
	public void SetScrollViewActive( bool active ){
		this.gameObject.SetActive( active );
		
		// The scrollbar is toggled separately along with this object.
		sv.verticalScrollBar.gameObject.SetActive( active );
	}


}
