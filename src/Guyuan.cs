using UnityEngine;

/// <summary>只作字段类型用(Demand.gy)</summary>
public class Guyuan : MonoBehaviour
{
}
