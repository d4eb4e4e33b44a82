/*
 * Owns the task list and keeps its rows matched to it. Start creates one TaskItem row per entry
 * under taskcos. StateShow rebinds those rows so entries appear grouped by state. taskxiechen
 * raises progress on fixed groups of open entries for an event type. Chongzhi clears chosen
 * entries when the given time is later than GameManager's stored time. While enabled, a coroutine
 * checks the list every second to drive an animator flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskManager : MonoBehaviour
{
	
	void Start()
	{
		for (int i = 0; i < this.tasklist.Count; i++)
		{
			// Each row is a copy of the taskitem prefab, parented under taskcos without keeping
			// its world position.
			TaskItem item = UnityEngine.Object.Instantiate<GameObject>(this.taskitem).GetComponent<TaskItem>();
			item.transform.SetParent(this.taskcos, false);
			item.gameObject.SetActive(true);
			item.Show(this.tasklist[i].id);
		}
	}

	
	private void OnEnable()
	{
		// Each enable starts a new run of the checking coroutine Show below.
		base.StartCoroutine("Show");
	}

	
	public void StateShow()
	{
		int claimNum = 0;
		int adNum = 0;
		int openNum = 0;
		int doneNum = 0;
		// Rows are reused in place, and the loops fill child slots in this order: claimable (1),
		// ad (-1), open (0), finished (2). With two claimable entries and one ad entry, the ad
		// entry lands in slot 2 and open entries start at slot 3.
		if (this.taskcos.childCount > 1)
		{
			for (int i = 0; i < this.tasklist.Count; i++)
			{
				if (this.tasklist[i].state == 1)
				{
					this.taskcos.GetChild(claimNum).GetComponent<TaskItem>().Show(this.tasklist[i].id);
					claimNum++;
				}
			}
			for (int j = 0; j < this.tasklist.Count; j++)
			{
				if (this.tasklist[j].state == -1)
				{
					this.taskcos.GetChild(claimNum + adNum).GetComponent<TaskItem>().Show(this.tasklist[j].id);
					adNum++;
				}
			}
			// adNum becomes the start index of the next group.
			adNum += claimNum;
			for (int k = 0; k < this.tasklist.Count; k++)
			{
				if (this.tasklist[k].state == 0)
				{
					this.taskcos.GetChild(adNum + openNum).GetComponent<TaskItem>().Show(this.tasklist[k].id);
					openNum++;
				}
			}
			openNum = adNum + openNum;
			for (int l = 0; l < this.tasklist.Count; l++)
			{
				if (this.tasklist[l].state == 2)
				{
					this.taskcos.GetChild(openNum + doneNum).GetComponent<TaskItem>().Show(this.tasklist[l].id);
					doneNum++;
				}
			}
		}
	}

	
	public void Chongzhi(string _time)
	{
		// A missing time counts as 0, so a reset then happens only if the stored time is below
		// zero.
		if (_time == "" || _time == null)
		{
			_time = "0";
		}
		// Both strings are parsed as integers. Only when the given time is larger are the entries
		// listed in taskczlist reset to zero progress and state 0.
		if (int.Parse(GameManager._instance.time_str) < int.Parse(_time))
		{
			task t = this.tasklist[0];
			for (int i = 0; i < this.taskczlist.Count; i++)
			{
				t = this.tasklist[this.taskczlist[i]];
				t.ob = 0;
				t.ab = 0;
				t.state = 0;
				this.tasklist[this.taskczlist[i]] = t;
			}
		}
	}

	
	public void taskxiechen(int _type)
	{
		task t = this.tasklist[0];
		// Event types map to fixed entries: 1 to 3–5, 3 to 12–14, 5 to 6–8, 6 to 9–11; 2, 4 and
		// other values change nothing. Only open entries (state 0) gain progress, and reaching
		// obmax makes them claimable.
		switch (_type)
		{
		case 1:
			if (this.tasklist[3].state == 0)
			{
				t = this.tasklist[3];
				t.ob++;
				if (t.ob >= t.obmax)
				{
					t.state = 1;
				}
				this.tasklist[3] = t;
			}
			if (this.tasklist[4].state == 0)
			{
				t = this.tasklist[4];
				t.ob++;
				if (t.ob >= t.obmax)
				{
					t.state = 1;
				}
				this.tasklist[4] = t;
			}
			if (this.tasklist[5].state == 0)
			{
				t = this.tasklist[5];
				t.ob++;
				if (t.ob >= t.obmax)
				{
					t.state = 1;
				}
				this.tasklist[5] = t;
			}
			break;
		case 2:
		case 4:
			break;
		case 3:
			if (this.tasklist[12].state == 0)
			{
				t = this.tasklist[12];
				t.ob++;
				if (t.ob >= t.obmax)
				{
					t.state = 1;
				}
				this.tasklist[12] = t;
			}
			if (this.tasklist[13].state == 0)
			{
				t = this.tasklist[13];
				t.ob++;
				if (t.ob >= t.obmax)
				{
					t.state = 1;
				}
				this.tasklist[13] = t;
			}
			if (this.tasklist[14].state == 0)
			{
				t = this.tasklist[14];
				t.ob++;
				if (t.ob >= t.obmax)
				{
					t.state = 1;
				}
				this.tasklist[14] = t;
			}
			break;
		default:
			if (_type == 5)
			{
				if (this.tasklist[6].state == 0)
				{
					t = this.tasklist[6];
					t.ob++;
					if (t.ob >= t.obmax)
					{
						t.state = 1;
					}
					this.tasklist[6] = t;
				}
				if (this.tasklist[7].state == 0)
				{
					t = this.tasklist[7];
					t.ob++;
					if (t.ob >= t.obmax)
					{
						t.state = 1;
					}
					this.tasklist[7] = t;
				}
				if (this.tasklist[8].state == 0)
				{
					t = this.tasklist[8];
					t.ob++;
					if (t.ob >= t.obmax)
					{
						t.state = 1;
					}
					this.tasklist[8] = t;
				}
			}
			else if (_type == 6)
			{
				if (this.tasklist[9].state == 0)
				{
					t = this.tasklist[9];
					t.ob++;
					if (t.ob >= t.obmax)
					{
						t.state = 1;
					}
					this.tasklist[9] = t;
				}
				if (this.tasklist[10].state == 0)
				{
					t = this.tasklist[10];
					t.ob++;
					if (t.ob >= t.obmax)
					{
						t.state = 1;
					}
					this.tasklist[10] = t;
				}
				if (this.tasklist[11].state == 0)
				{
					t = this.tasklist[11];
					t.ob++;
					if (t.ob >= t.obmax)
					{
						t.state = 1;
					}
					this.tasklist[11] = t;
				}
			}
			break;
		}
	}

	
	private IEnumerator Show()
	{
		for (;;)
		{
			yield return new WaitForSeconds(1f);
			// The flag is cleared first and then set if any unfinished entry has full progress, so
			// it follows the list each second.
			this.anim.SetBool("JIHUO", false);
			for (int i = 0; i < this.tasklist.Count; i++)
			{
				if (this.tasklist[i].ob >= this.tasklist[i].obmax && this.tasklist[i].state != 2)
				{
					this.anim.SetBool("JIHUO", true);
				}
			}
		}
	}

	/// <summary>
	/// Rows look entries up by their id as an index, so each entry's id must match its position.
	/// </summary>
	public List<task> tasklist;

	public GameObject taskitem;

	public Transform taskcos;

	/// <summary>
	/// Indices into tasklist that Chongzhi resets.
	/// </summary>
	public List<int> taskczlist;

	public Animator anim;

	public Diaopai dp;
}
