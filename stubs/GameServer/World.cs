// Stand-in for the game's servers: the one plain world they keep in memory (accounts and what each holds). Each area's
// handlers add the state they answer from in their own part of World.
using System;
using System.Collections.Generic;
using System.IO;

public partial class World
{
	public readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	public string gameDir;

	public void Load(string dir) { gameDir = dir; }

	public Account GetOrCreate(string id)
	{
		Account a;
		if (!accounts.TryGetValue(id, out a)) accounts[id] = a = new Account { id = id };
		return a;
	}
}

// An account: the family and daughter as the game reads them at login (info: null until the daughter is created),
// her abilities (state), and what each area keeps in its own part of Account.
public partial class Account
{
	public string id, password;
	public string otp = Guid.NewGuid().ToString("N");
	public revPck_MyInfoCharacter info;		// its EquipList is the inventory and equipment, dwRuby the ruby
	public revPck_MyInfoState state = new revPck_MyInfoState();
	public int gold;
}
