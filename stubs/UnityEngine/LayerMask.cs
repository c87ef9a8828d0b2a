// Stand-in for Unity's engine API: LayerMask (a bit per layer, to and from int).
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int n) { LayerMask m; m.m_Mask = n; return m; }
	}
}
