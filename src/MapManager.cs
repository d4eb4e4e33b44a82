/*
 * Holds the per-area map data list that MapItem indexes by its type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MapManager : MonoBehaviour
{
    public List<MapXinxi> list_mapxx;
}
