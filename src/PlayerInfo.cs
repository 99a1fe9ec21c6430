/*
 * Keeps the player's profile, currencies and progress in fields that SerializableClass saves by
 * reflection. Every property setter calls MarkAsChanged, which saves the whole local model through
 * DataModel.SaveLocal. The money and experience setters then raise MoneyChanged or ExpChanged for
 * listeners.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's profile and money; every change is saved through DataModel.
/// </summary>
[Serializable]
public class PlayerInfo : SerializableClass
{
	[SerializeField] private ObscuredInt gold = Constants.Default.GOLD;
	[SerializeField] private ObscuredInt premiumGold = 0;
	[SerializeField] private int exp;
	[SerializeField] private int level = 1;
	[SerializeField] private string playerName = Constants.Default.PLAYER_NAME;
	/// <summary>
	/// Each new object gets a fresh 32-hex-digit id without hyphens; a loaded save that has a uid
	/// entry overwrites it.
	/// </summary>
	[SerializeField] private string uid = Guid.NewGuid().ToString("N");
	[SerializeField] private string country;
	[SerializeField] private string pushToken;
	[SerializeField] private bool isCheater;
	[SerializeField] private bool isRegistered;
	[SerializeField] private bool paidOnce;
	[SerializeField] private bool isProfileSent;
	public RaceCombos raceCombos = new RaceCombos();

	public event Action<PlayerInfo> MoneyChanged;
	public event Action<PlayerInfo> ExpChanged;

	/// <summary>
	/// More gold than a player can earn marks him as a cheater.
	/// </summary>
	public ObscuredInt Gold
	{
		get { return gold; }
		set
		{
			gold = value;
			// This setter only sets the cheater flag and never clears it, so lowering gold
			// afterwards leaves the flag true.
			if (value > Constants.Default.CHEATER_MAX_MONEY) isCheater = true;
			MarkAsChanged();
			MoneyChanged.CallCallback(this);
		}
	}

	public ObscuredInt PremiumGold
	{
		get { return premiumGold; }
		set { premiumGold = value; MarkAsChanged(); MoneyChanged.CallCallback(this); }
	}

	public int Exp
	{
		get { return exp; }
		set { exp = value; MarkAsChanged(); ExpChanged.CallCallback(this); }
	}

	public int Level
	{
		get { return level; }
		set { level = value; MarkAsChanged(); }
	}

	/// <summary>
	/// A new name has to reach the game server again.
	/// </summary>
	public string PlayerName
	{
		get { return playerName; }
		set { playerName = value; isProfileSent = false; MarkAsChanged(); }
	}

	public string UID { get { return uid; } set { uid = value; MarkAsChanged(); } }
	public string Country { get { return country; } set { country = value; MarkAsChanged(); } }
	public string PushToken { get { return pushToken; } set { pushToken = value; MarkAsChanged(); } }
	public bool IsCheater { get { return isCheater; } set { isCheater = value; MarkAsChanged(); } }
	public bool IsRegistered { get { return isRegistered; } set { isRegistered = value; MarkAsChanged(); } }
	public bool PaidOnce { get { return paidOnce; } set { paidOnce = value; MarkAsChanged(); } }
	public bool IsProfileSent { get { return isProfileSent; } set { isProfileSent = value; MarkAsChanged(); } }

	public void AddExp(int value)
	{
		// Goes through the Exp setter, so it saves and raises ExpChanged, unlike SetExpSilent.
		Exp += value;
	}

	/// <summary>
	/// Sets the experience without telling the level manager.
	/// </summary>
	public void SetExpSilent(int value)
	{
		exp = value;
		MarkAsChanged();
	}

	public bool IsEnoughGold(int value)
	{
		// A price equal to the balance counts as enough: 100 gold covers a price of 100.
		return gold >= value;
	}

	public bool IsEnoughPremium(int value)
	{
		return premiumGold >= value;
	}

	public void MarkAsChanged()
	{
		// Each call saves at once, so setting several properties in a row saves once per property.
		DataModel.SaveLocal();
	}
}
