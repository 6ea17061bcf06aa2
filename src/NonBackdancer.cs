using UnityEngine;

// 後ろにバックダンサーがいてもモンシロチョウのように起点を変えない場合きるコンポーネント
public class NonBackdancer : MonoBehaviour {

}
