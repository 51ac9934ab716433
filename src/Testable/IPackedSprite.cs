using UnityEngine;

namespace Testable {
	/// <summary>
	/// The sprite the testable components animate; EZ GUI's PackedSprite implements it.
	/// </summary>
	public interface IPackedSprite {
		UVAnimation[] Animations { get; }
		int CurAnimIndex { get; }
		Vector3 Offset { set; }
		UVAnimation GetAnim(string name);
		UVAnimation GetCurAnim();
		void Hide(bool tf);
		bool IsAnimating();
		void PlayAnim(int index);
		void PlayAnimInReverse(int index);
		void StopAnim();
	}
}
