namespace Garvevik
{
	// 画像の保存を待ってから呼ぶシェア処理
	public delegate void SNSShareDelegate();
}
