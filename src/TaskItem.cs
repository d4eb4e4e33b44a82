/// <summary>
/// Runs one row of the task list. Show(int) binds the row to entry id of tm.tasklist and sets its
/// texts, and Show() redraws progress and picks the button mode. It also writes the entry's state:
/// 1 when it can be claimed, -1 while waiting on a rewarded ad, 2 when finished. Btn_down pays a
/// full entry and starts its next round, or starts a video for ids 1, 2, 15 and 16. Choss then adds
/// progress to those ids. tm must be set before any Show call.
/// </summary>
public class TaskItem : UnityEngine.MonoBehaviour
{
	public UnityEngine.UI.Text tasknameTxt;

	public UnityEngine.UI.Text taskbaseTxt;

	public UnityEngine.UI.Text taskrewardTxt;

	public UnityEngine.UI.Text btnTxt;

	public UnityEngine.GameObject btn;

	public int id;

	private string taskbase;

	private string taskname;

	public TaskManager tm;

	/// <summary>
	/// Weighted draw table for Gailv. It is built on the first draw and reused after that.
	/// </summary>
	private System.Collections.Generic.List<typegailv> gailvlist;

	public void Show(int _id)
	{
		this.id = _id;
		// Re-enables the button, because an earlier binding may have left it disabled as finished.
		this.btn.GetComponent<UnityEngine.UI.Button>().interactable = true;
		this.taskname = this.tm.tasklist[this.id].taskname;
		this.taskbase = this.tm.tasklist[this.id].taskbase;
		if (this.id == 1)
		{
			this.taskrewardTxt.text = "奖励:" + 1000 + "金币";
		}
		else
		{
			this.taskrewardTxt.text = "奖励:" + this.tm.tasklist[this.id].taskreward;
		}
		this.Show();
	}

	public void Show()
	{
		// A single-round task shows only its name; other tasks add the round count, for example
		// 1/3.
		if (this.tm.tasklist[this.id].abmax == 1)
		{
			this.tasknameTxt.text = this.taskname;
		}
		else
		{
			this.tasknameTxt.text = this.taskname + "(" + this.tm.tasklist[this.id].ab + "/" + this.tm.tasklist[this.id].abmax + ")";
		}
		this.taskbaseTxt.text = this.taskbase + "(" + this.tm.tasklist[this.id].ob + "/" + this.tm.tasklist[this.id].obmax + ")";
		// If either counter reaches its maximum, the entry can be claimed. A finished entry keeps
		// its button but disabled.
		if (this.tm.tasklist[this.id].ob >= this.tm.tasklist[this.id].obmax || this.tm.tasklist[this.id].ab >= this.tm.tasklist[this.id].abmax)
		{
			this.btn.SetActive(true);
			this.btnTxt.text = "领取";
			if (this.tm.tasklist[this.id].state == 2)
			{
				this.btn.GetComponent<UnityEngine.UI.Button>().interactable = false;
				this.btnTxt.text = "已完成";
			}
			else
			{
				// Marks the entry ready to claim, and TaskManager.StateShow lists such entries
				// first.
				task t = this.tm.tasklist[this.id];
				t.state = 1;
				this.tm.tasklist[this.id] = t;
			}
		}
		else if (this.id == 1 || this.id == 2 || this.id == 15 || this.id == 16)
		{
			this.btn.SetActive(true);
			task t = this.tm.tasklist[this.id];
			t.state = -1;
			this.tm.tasklist[this.id] = t;
			this.btnTxt.text = "观看";
		}
		else
		{
			this.btn.SetActive(false);
		}
	}

	public void Btn_down()
	{
		// Pays only when this round's progress is full; the reward depends on the task id.
		if (this.tm.tasklist[this.id].ob >= this.tm.tasklist[this.id].obmax)
		{
			switch (this.id)
			{
			case 0:
				GameManager._instance.Moneychange(500f, false);
				break;
			case 1:
				GameManager._instance.Moneychange(1000f, false);
				break;
			case 2:
				this.Gailv();
				break;
			case 3:
				ChenhaoManager._in.Chenhaoadd(2, -1, true);
				break;
			case 4:
				ChenhaoManager._in.Chenhaoadd(3, -1, true);
				break;
			case 5:
				ChenhaoManager._in.Chenhaoadd(4, -1, true);
				break;
			case 6:
				ChenhaoManager._in.Chenhaoadd(5, -1, true);
				break;
			case 7:
				ChenhaoManager._in.Chenhaoadd(6, -1, true);
				break;
			case 8:
				ChenhaoManager._in.Chenhaoadd(7, -1, true);
				break;
			case 9:
				ChenhaoManager._in.Chenhaoadd(8, -1, true);
				break;
			case 10:
				ChenhaoManager._in.Chenhaoadd(9, -1, true);
				break;
			case 11:
				ChenhaoManager._in.Chenhaoadd(10, -1, true);
				break;
			case 12:
				ChenhaoManager._in.Chenhaoadd(11, -1, true);
				break;
			case 13:
				ChenhaoManager._in.Chenhaoadd(12, -1, true);
				break;
			case 14:
				ChenhaoManager._in.Chenhaoadd(13, -1, true);
				break;
			case 15:
				// Unity's integer Random.Range excludes its upper bound, so this adds 1 to 3 and
				// the next case adds 1 to 9.
				GameManager._instance.kladd += UnityEngine.Random.Range(1, 4);
				break;
			case 16:
				GameManager._instance.rladd += UnityEngine.Random.Range(1, 10);
				break;
			}
			// Each claim adds one round to ab and clears ob; the task becomes state 2 when ab
			// reaches abmax.
			task t = this.tm.tasklist[this.id];
			if (this.tm.tasklist[this.id].ob >= this.tm.tasklist[this.id].obmax)
			{
				t.ab++;
				t.ob = 0;
				if (t.ab >= this.tm.tasklist[this.id].abmax)
				{
					t.state = 2;
				}
			}
			this.tm.tasklist[this.id] = t;
			this.Show();
		}
		else if (this.id == 1 || this.id == 2 || this.id == 15 || this.id == 16)
		{
			// If progress is not yet full, an ad-driven task starts a rewarded video and hands
			// this item to the helper.
			UnityAdsHelper._instance.ShowRewardedVideo(1, this);
		}
		else
		{
			this.btn.SetActive(false);
		}
	}

	public void Gailv()
	{
		if (this.gailvlist == null)
		{
			this.gailvlist = new System.Collections.Generic.List<typegailv>();
		}
		int min = 0;
		if (this.id == 2)
		{
			if (this.gailvlist.Count == 0)
			{
				// Builds back-to-back ranges from entries 146 to 161, each as wide as money times
				// ten, truncated. Money 1.5 then 2.0 gives [0,15) and [15,35).
				for (int i = 146; i < 162; i++)
				{
					this.gailvlist.Add(new typegailv
					{
						typeid = Choujiang.IteminfoDict[i].itemid,
						min = min,
						max = (int)(min + Choujiang.IteminfoDict[i].money * 10f)
					});
					min += (int)(Choujiang.IteminfoDict[i].money * 10f);
				}
			}
			// Draws a point below the end of the last range. The loop then reuses min to hold the
			// item id of the range that contains the point.
			min = UnityEngine.Random.Range(0, this.gailvlist[this.gailvlist.Count - 1].max);
			for (int j = 0; j < this.gailvlist.Count; j++)
			{
				if (this.gailvlist[j].max > min && this.gailvlist[j].min <= min)
				{
					min = (int)this.gailvlist[j].typeid;
					break;
				}
			}
			// Keeps only the digits of the item's gudong text and uses them as the number of stars
			// to add and show.
			string stars = System.Text.RegularExpressions.Regex.Replace(Choujiang.IteminfoDict[min].gudong, "[^0-9]+", "");
			GameManager._instance.Starschange(int.Parse(stars));
			Xinxi_ui._instance.TextShow("获得" + stars + "个蓝星", 3f);
		}
	}

	public void Choss()
	{
		int i = this.id;
		if (i == 1 || i == 2 || i == 15 || i == 16)
		{
			task t = this.tm.tasklist[this.id];
			t.ob++;
			if (t.ob >= t.obmax)
			{
				t.state = 1;
			}
			this.tm.tasklist[this.id] = t;
		}
		this.Show();
	}
}
