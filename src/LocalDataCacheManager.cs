using System.Collections.Generic;
using UnityEngine;
using FenteLio;

/// <summary>
/// Device-local flags and queues, kept in PlayerPrefs as JSON so they survive a restart: tutorials
/// seen, "don't ask again" dialogs, memorials viewed, planters handled, seeds greeted and the
/// banner messages. Each is read from PlayerPrefs on first use and written back on every change.
/// </summary>
public class LocalDataCacheManager : SingleMonoBehaviour<LocalDataCacheManager>
{
	private const string KEY_NOVICE = "LocalNovice";
	private const string KEY_DIALOG_CHECKED = "DialogChecked";
	private const string KEY_MEMORIAL = "LocalMemorial";
	private const string KEY_HANDLE = "Handle";
	private const string KEY_NEW_SEEDS = "NewSeeds";
	private const string KEY_MESSAGE = "Message";

	/// <summary>
	/// Pot.IsHandled reads the handles as a history of this length.
	/// </summary>
	private const int HANDLE_COUNT = 12;

	// Tutorial ids are the modes sent with MyPage.SendTutorialStatus.
	private const int TUTORIAL_NAEDOKO = 1;
	private const int TUTORIAL_MYPAGE = 2;
	private const int TUTORIAL_MYPAGE_ILL = 3;
	private const int TUTORIAL_DEPOT = 4;
	private const int TUTORIAL_KOHAI = 5;
	private const int TUTORIAL_COCONET = 6;
	private const int TUTORIAL_MEMORIAL = 7;
	private const int TUTORIAL_COMMUNICATION = 8;

	private LocalNovice mNovice;
	private DialogCheckedData mDialogChecked;
	private Dictionary<int, LocalMemorial> mLocalMemorials = new Dictionary<int, LocalMemorial>();
	private NewSeeds mHandle;
	private NewSeeds mNewSeeds;
	private Message mMessage;

	#region Tutorial
	// Each returns whether the tutorial was already seen and records the visit, so only the first
	// call returns false.
	public bool TutorialNaedoko(bool record)
	{
		// Startup asks with false to pick its first page without using up the visit; the seed bed
		// page asks with true.
		return Tutorial(TUTORIAL_NAEDOKO, record);
	}

	public bool TutorialMypage()
	{
		return Tutorial(TUTORIAL_MYPAGE, true);
	}

	public bool TutorialMypageIll()
	{
		return Tutorial(TUTORIAL_MYPAGE_ILL, true);
	}

	public bool TutorialDepot()
	{
		return Tutorial(TUTORIAL_DEPOT, true);
	}

	public bool TutorialKohai()
	{
		return Tutorial(TUTORIAL_KOHAI, true);
	}

	public bool TutorialCoconet()
	{
		return Tutorial(TUTORIAL_COCONET, true);
	}

	public bool TutorialMemorial()
	{
		return Tutorial(TUTORIAL_MEMORIAL, true);
	}

	public bool TutorialCommunication()
	{
		return Tutorial(TUTORIAL_COMMUNICATION, true);
	}

	private bool Tutorial(int id, bool record)
	{
		if (mNovice == null)
		{
			mNovice = Load<LocalNovice>(KEY_NOVICE);
		}
		if (mNovice.datas == null)
		{
			mNovice.datas = new List<LocalSubNovice>();
		}
		foreach (LocalSubNovice data in mNovice.datas)
		{
			if (data.id == id)
			{
				return true;
			}
		}
		if (record)
		{
			LocalSubNovice data = new LocalSubNovice();
			data.id = id;
			data.subIds = new List<int>();
			mNovice.datas.Add(data);
			Save(KEY_NOVICE, mNovice);
		}
		return false;
	}
	#endregion

	#region Dialog checked
	public void AddDialogChecked(DialogCheckedType type)
	{
		List<int> ids = GetDialogChecked();
		if (!ids.Contains((int)type))
		{
			ids.Add((int)type);
			Save(KEY_DIALOG_CHECKED, mDialogChecked);
		}
	}

	public bool IsDialogChecked(DialogCheckedType type)
	{
		return GetDialogChecked().Contains((int)type);
	}

	private List<int> GetDialogChecked()
	{
		if (mDialogChecked == null)
		{
			mDialogChecked = Load<DialogCheckedData>(KEY_DIALOG_CHECKED);
		}
		if (mDialogChecked.ids == null)
		{
			mDialogChecked.ids = new List<int>();
		}
		return mDialogChecked.ids;
	}
	#endregion

	#region Memorial
	/// <summary>
	/// Reads the viewed memorials again from PlayerPrefs.
	/// </summary>
	public void InitLocalMemorials()
	{
		mLocalMemorials.Clear();
	}

	/// <summary>
	/// Records memorial id of kind (4 voice, 5 animation, 6 illustration) as viewed.
	/// </summary>
	public void AddLocalMemorial(int kind, int id)
	{
		LocalMemorial memorial = GetLocalMemorial(kind);
		if (!memorial.ids.Contains(id))
		{
			memorial.ids.Add(id);
			Save(KEY_MEMORIAL + kind, memorial);
		}
	}

	/// <summary>
	/// True for an obtained memorial (getAt above 0) that has not been viewed here yet.
	/// </summary>
	public bool IsFirstViewMemorial(int kind, int id, int getAt)
	{
		return getAt > 0 && !GetLocalMemorial(kind).ids.Contains(id);
	}

	private LocalMemorial GetLocalMemorial(int kind)
	{
		LocalMemorial memorial;
		if (!mLocalMemorials.TryGetValue(kind, out memorial))
		{
			memorial = Load<LocalMemorial>(KEY_MEMORIAL + kind);
			if (memorial.ids == null)
			{
				memorial.ids = new List<int>();
			}
			mLocalMemorials.Add(kind, memorial);
		}
		return memorial;
	}
	#endregion

	#region New seeds
	/// <summary>
	/// Records that the player tended planterId. Only the latest HANDLE_COUNT handles are kept.
	/// </summary>
	public void AddHandle(int planterId)
	{
		NewSeeds handle = GetHandle();
		handle.ids.Add(planterId);
		while (handle.ids.Count > HANDLE_COUNT)
		{
			handle.ids.RemoveAt(0);
		}
		Save(KEY_HANDLE, handle);
	}

	public NewSeeds GetHandle()
	{
		if (mHandle == null)
		{
			mHandle = Load<NewSeeds>(KEY_HANDLE);
		}
		if (mHandle.ids == null)
		{
			mHandle.ids = new List<int>();
		}
		return mHandle;
	}

	/// <summary>
	/// True the first time a seed with this transplant time is shown on a planter; the time is
	/// recorded, so later calls return false.
	/// </summary>
	public bool IsNewSeed(int transplantTime)
	{
		if (mNewSeeds == null)
		{
			mNewSeeds = Load<NewSeeds>(KEY_NEW_SEEDS);
		}
		if (mNewSeeds.ids == null)
		{
			mNewSeeds.ids = new List<int>();
		}
		if (mNewSeeds.ids.Contains(transplantTime))
		{
			return false;
		}
		mNewSeeds.ids.Add(transplantTime);
		Save(KEY_NEW_SEEDS, mNewSeeds);
		return true;
	}
	#endregion

	#region Message
	/// <summary>
	/// Queues a banner message of type (1 new memorial, 2 new achievement).
	/// </summary>
	public void AddMessage(int type)
	{
		GetMessage().AddData(type);
		Save(KEY_MESSAGE, mMessage);
	}

	/// <summary>
	/// The queue itself, oldest first.
	/// </summary>
	public List<MessageData> GetMessages()
	{
		return GetMessage().datas;
	}

	public void RemoveMessage(MessageData data)
	{
		List<MessageData> datas = GetMessage().datas;
		for (int i = 0; i < datas.Count; i++)
		{
			if (datas[i].id == data.id && datas[i].msgId == data.msgId)
			{
				datas.RemoveAt(i);
				break;
			}
		}
		// Saved even when the banner already took the message off the queue.
		Save(KEY_MESSAGE, mMessage);
	}

	public void RemoveAllMessages()
	{
		GetMessage().datas.Clear();
		Save(KEY_MESSAGE, mMessage);
	}

	private Message GetMessage()
	{
		if (mMessage == null)
		{
			mMessage = Load<Message>(KEY_MESSAGE);
		}
		if (mMessage.datas == null)
		{
			mMessage.datas = new List<MessageData>();
		}
		return mMessage;
	}
	#endregion

	private T Load<T>(string key) where T : new()
	{
		string json = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(json))
		{
			return new T();
		}
		return JsonUtility.FromJson<T>(json);
	}

	private void Save(string key, object data)
	{
		PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
		PlayerPrefs.Save();
	}
}
