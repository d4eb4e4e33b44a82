using UnityEngine;

/// <summary>只作字段类型用(ShijianManager.mu)</summary>
public class MoneyYu : MonoBehaviour
{
}
