/*
 * Serializable board preference settings and the enums that hold their allowed values. Most
 * settings are nullable, so a setting that is missing stays null instead of falling back to a
 * default such as false or the first enum member.
 */
using System;

namespace EasyFeedback.APIs {
	public enum PermissionLevel {
		org,
		/// <summary>
		/// The @ prefix lets the keywords private and public serve as enum member names.
		/// </summary>
		@private,
		@public
	}
	
	public enum AccessibilityLevel {
		disabled,
		members,
		observers,
		org,
		@public
	}
	
	public enum Invitations {
		admins,
		members
	}
	
	public enum CardAgeMode {
		regular,
		pirate
	}
	
	[Serializable]
	public struct Prefs {
		public Nullable<PermissionLevel> permissionLevel;
		public Nullable<AccessibilityLevel> voting;
		public Nullable<AccessibilityLevel> comments;
		public Nullable<Invitations> invitations;
		public Nullable<bool> selfJoin;
		public Nullable<bool> cardCovers;
		public Nullable<CardAgeMode> cardAging;
		public Nullable<bool> calendarFeedEnabled;
		public string background;
		public object backgroundImage;
		public object backgroundImageScaled;
		public Nullable<bool> backgroundTile;
		public string backgroundBrightness;
		public string backgroundColor;
		public Nullable<bool> canBePublic;
		public Nullable<bool> canBeOrg;
		public Nullable<bool> canBePrivate;
		public Nullable<bool> canInvite;
	}
}
