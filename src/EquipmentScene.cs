/*
 * Starts the Client thread when this object starts and closes Client when it is destroyed.
 */
using UnityEngine;

public class EquipmentScene : MonoBehaviour
{
    private void Start()
    {
        Client.StartThread();
    }
    private void OnDestroy()
    {
        Client.Close();
    }
}
