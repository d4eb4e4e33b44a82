/*
 * Lays out a strip of ground tiles and keeps tulist, which records what occupies each tile. Tiles
 * are the children of tu_cos, placed one unit apart, and tulist holds one value per tile. The
 * layout sets the last two values to 33. Star rebuilds the strip and places saved items from
 * vitemlist and garniturelist, and Creat lengthens it with pooled tiles. VitemQiehuan tracks the
 * selected Vitem and tells UiManager._instance.DownMove which mode to use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TudiBuju : MonoBehaviour
{
	private void Awake()
	{
		// Exposes the most recently awakened instance through the static _in.
		TudiBuju._in = this;
	}

	[ContextMenu("Buju")]
	public void Buju()
	{
		for (int i = 0; i < this.tu_cos.childCount; i++)
		{
			this.tu_cos.GetChild(i).position = new Vector2(this.tu_cos.position.x + i, 0f);
			// Grows tulist to match the child count, adding 0 for new tiles and 33 for the final
			// two. Existing interior values are kept.
			if (this.tulist.Count > i)
			{
				if (i >= this.tu_cos.childCount - 2)
				{
					this.tulist[i] = 33;
				}
			}
			else if (i >= this.tu_cos.childCount - 2)
			{
				this.tulist.Add(33);
			}
			else
			{
				this.tulist.Add(0);
			}
		}
		// The marker sits at x 7.9 with 18 tiles and moves one unit per extra tile.
		this.mupai.transform.position = new Vector3(7.9f, 0.5f, 0f) + new Vector3(this.tu_cos.childCount - 18, 0f, 0f);
	}

	public void StarBuju()
	{
		for (int i = 0; i < this.tu_cos.childCount; i++)
		{
			// Existing values are cleared first, so tulist must be at least as long as the child
			// count.
			this.tulist[i] = 0;
			this.tu_cos.GetChild(i).position = new Vector2(this.tu_cos.position.x + i, 0f);
			if (this.tulist.Count > i)
			{
				if (i >= this.tu_cos.childCount - 2)
				{
					this.tulist[i] = 33;
				}
			}
			else if (i >= this.tu_cos.childCount - 2)
			{
				this.tulist.Add(33);
			}
			else
			{
				this.tulist.Add(0);
			}
		}
		this.mupai.transform.position = new Vector3(7.9f, 0.5f, 0f) + new Vector3(this.tu_cos.childCount - 18, 0f, 0f);
	}

	public void QieType()
	{
		if (this.tulist.Count < this.tu_cos.childCount)
		{
			// Surplus children beyond tulist's length are handed back, starting with the last one.
			for (int i = this.tu_cos.childCount - 1; i >= this.tulist.Count; i--)
			{
				LomList._instance.TuPush(this.tu_cos.GetChild(i).gameObject);
			}
		}
	}

	public void Creat(int _num = 3)
	{
		// Clears the final two values before new tiles arrive. The old end cells then become
		// ordinary 0 cells, and Buju marks the new end with 33.
		this.Mupaihuanweizhi(0);
		for (int i = 0; i < _num; i++)
		{
			LomList._instance.TuPop();
		}
		this.Buju();
		this.Mupaihuanweizhi(33);
		// The camera slides right by the number of added tiles, one unit each.
		UiManager._instance.UIMove(Camera.main.gameObject, new Vector3(Camera.main.transform.position.x + _num, Camera.main.transform.position.y, Camera.main.transform.position.z), 1f, true);
	}

	private void Mupaihuanweizhi(int _id)
	{
		this.tulist[this.tulist.Count - 1] = _id;
		this.tulist[this.tulist.Count - 2] = _id;
	}

	public void Kuozhang()
	{
		// The cost rises every three tiles past 15. Below 60 tiles it costs coins: 21 tiles gives
		// (21-15)/3*500 = 1000. From 60 tiles on it costs blue stars: 63 tiles gives (63-60)/3*40
		// = 40.
		if ((this.tu_cos.childCount - 15) / 3 < 15)
		{
			ChooseManager._instance.Show("扩张当前地区需要<color=yellow>金币" + (this.tu_cos.childCount - 15) / 3 * 500 + "</color>", 6, this, "信息");
			return;
		}
		ChooseManager._instance.Show("扩张当前地区需要<color=blue>蓝星" + (this.tu_cos.childCount - 60) / 3 * 40 + "</color>", 6, this, "信息");
	}

	public void Star()
	{
		// The strip is assumed to start with 18 tiles, and this adds one tile for each extra saved
		// value.
		for (int i = 0; i < this.tulist.Count - 18; i++)
		{
			UnityEngine.Object.Instantiate<GameObject>(this.tu).transform.SetParent(this.tu_cos, false);
		}
		this.StarBuju();
		for (int j = 0; j < this.vitemlist.Count; j++)
		{
			Vitem item = LomList._instance.VitemPop().GetComponent<Vitem>();
			item.Star(this.vitemlist[j].id, j, this.vitemlist[j].index, this.vitemlist[j].v4, this.vitemlist[j].lv, this.vitemlist[j].gridnum, this.vitemlist[j].Linenum, this.vitemlist[j].yongrenid, this.vitemlist[j].money, this.vitemlist[j].stars, this.vitemlist[j].krid);
			item.Star2(this.vitemlist[j].layer, this.vitemlist[j].rotate, this.vitemlist[j].size);
			for (int k = 0; k < this.vitemlist[j].v4.Length; k++)
			{
				// Each cell listed in the item's v4 gets the item's id in tulist.
				this.tulist[(int)this.vitemlist[j].v4[k]] = this.vitemlist[j].id;
			}
		}
		for (int l = 0; l < this.garniturelist.Count; l++)
		{
			Vitem garniture = LomList._instance.VitemPop().GetComponent<Vitem>();
			garniture.Star(this.garniturelist[l].id, l, this.garniturelist[l].index, this.garniturelist[l].v4, 0, 0, 0, -1, 0f, 0, new int[10]);
			garniture.Star2(this.garniturelist[l].layer, this.garniturelist[l].rotate, this.garniturelist[l].size);
		}
	}

	public void VitemQiehuan(Vitem _vitem = null)
	{
		// Selecting a new item passes 0 if another was already selected and 3 if none was.
		// Clearing a selection passes 3, selecting the same item again passes 0, and an empty
		// selection repeated passes 1. The flag says whether the item's id is below 9.
		if (this.vitem != _vitem)
		{
			if (_vitem)
			{
				if (this.vitem)
				{
					UiManager._instance.DownMove(0, _vitem.id < 9);
				}
				else
				{
					UiManager._instance.DownMove(3, _vitem.id < 9);
				}
			}
			else if (this.vitem)
			{
				UiManager._instance.DownMove(3, false);
			}
		}
		else if (_vitem)
		{
			UiManager._instance.DownMove(0, _vitem.id < 9);
		}
		else
		{
			UiManager._instance.DownMove(1, false);
		}
		this.vitem = _vitem;
	}

	public void VitemMove()
	{
		if (this.vitem)
		{
			SpriteItemManager._in.IconShow(this.vitem);
			this.vitem.gameObject.SetActive(false);
			this.VitemQiehuan();
		}
	}

	public void VitemQiehuan()
	{
		this.VitemQiehuan(null);
	}

	public void VitemHuishou()
	{
	}

	public void BoothOpen()
	{
		// Opens the booth after the selected item's booth index, so an item must be selected.
		BoothManager._in.BoothCreat(this.vitem.index_booth + 1, 0);
	}

	public static TudiBuju _in;

	public Transform tu_cos;

	public List<int> tulist;

	public List<Vitemx> vitemlist;

	public List<Vitemx> vitemlist1;

	public List<TuVector> garniturelist;

	public GameObject mupai;

	public GameObject tu;

	public Vitem vitem;
}
