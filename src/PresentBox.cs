/*
 * A plain record for one present-box entry, plus type codes 0–5 that index PresentTypeName. The
 * localized names are read once, when the class is first used. CTP and POINT share index 5, so
 * both show the same label.
 */
using System;

public class PresentBox
{
	public static string[] PresentTypeName = new string[] {Localization.Localize("MenuHomeLB_Money"),
		Localization.Localize("MenuHomeLB_FriendPoint"),Localization.Localize("MenuHomeLB_Crystal"),
		Localization.Localize("MenuHomeLB_Monster"),Localization.Localize("MenuHomeLB_Ticket"),
		Localization.Localize("MenuHomeLB_Point")};
		
	
		public const int MONEY = 0;
		public const int FRIEND_POINT = 1;
		public const int CRYSTAL = 2;
		public const int MONSTER = 3;
		public const int TICKET = 4;
		public const int POINT = 5;
		public const int CTP = 5;	// capsule toy point, shown as POINT
		

		public int id;
		public int no;
		public int type;
		public string name = string.Empty;
		public string reason = string.Empty;
		public DateTime time;
		public int num;
		public int op;
		public int userId;
		public bool read;

		/// <summary>
		/// no, op, userId and read keep their default values; only the six arguments are stored.
		/// </summary>
		public PresentBox(int id, int type, string name, string reason, DateTime time, int num)
		{
			this.id = id;
			this.type = type;
			this.name = name;
			this.reason = reason;
			this.time = time;
			this.num = num;
		}
	}
