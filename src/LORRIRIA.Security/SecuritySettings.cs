using System;
using System.Xml.Serialization;
using MTCommon;

namespace LORRIRIA.Security
{
	/// <summary>
	/// Secure saves this with BinaryFormatter, which writes the private fields by name. Renaming,
	/// removing or adding a field can stop saved settings from loading.
	/// </summary>
	[Serializable]
	public class SecuritySettings : NotifyPropertyChangedBase
	{
		/// <summary>
		/// These initial values apply only when no settings have been saved. Loaded settings take
		/// their fields from the saved data.
		/// </summary>
		private int _loginAttempts = 3;
		/// <summary>
		/// Added to the stored lockout time. Once that point has passed, the user is no longer
		/// counted as locked.
		/// </summary>
		private TimeSpan _lockoutTime = TimeSpan.FromMinutes(30);
		private bool _isInactivityLockoutEnabled = true;
		private TimeSpan _inactivityDuration = TimeSpan.FromMinutes(30);
		private int _minimumPasswordLength = 6;
		private bool _passMustIncludeSpecial = true;
		private bool _passMustIncludeNumber = true;
		private bool _passMustIncludeCapLetter = true;
		private bool _isPasswordExpirationEnabled = true;
		/// <summary>
		/// Added to the time the password last changed, with the days left rounded up: a change
		/// 29.5 days ago with 30 days leaves 1 day. GetPasswordExpirationDaysLeft ignores it while
		/// expiration is off.
		/// </summary>
		private TimeSpan _passwordExpiration = TimeSpan.FromDays(30);
		private TimeSpan _passwordWarning = TimeSpan.FromDays(3);

		public SecuritySettings() { }

		/// <summary>
		/// Maximum amount of login attempts before the account automatically locks out.
		/// </summary>
		public int LoginAttempts
		{
			get { return _loginAttempts; }
			set
			{
				// Notifies only on a real change. No range is checked, so zero or negative values
				// are kept as given.
				if (_loginAttempts == value) return;
				_loginAttempts = value;
				OnPropertyChanged("LoginAttempts");
			}
		}

		/// <summary>
		/// TimeSpan object that signifies the amount of time an account is locked out for.
		/// </summary>
		public TimeSpan LockoutTime
		{
			get { return _lockoutTime; }
			set
			{
				if (_lockoutTime == value) return;
				_lockoutTime = value;
				OnPropertyChanged("LockoutTime");
			}
		}

		/// <summary>
		/// Determines whether or not the application should be locked after some amount of inactivity.
		/// </summary>
		public bool IsInactivityLockoutEnabled
		{
			get { return _isInactivityLockoutEnabled; }
			set
			{
				if (_isInactivityLockoutEnabled == value) return;
				_isInactivityLockoutEnabled = value;
				OnPropertyChanged("IsInactivityLockoutEnabled");
			}
		}

		/// <summary>
		/// TimeSpan object that represents how long a user needs to be inactive before being automatically logged out.
		/// </summary>
		public TimeSpan InactivityDuration
		{
			get { return _inactivityDuration; }
			set
			{
				if (_inactivityDuration == value) return;
				_inactivityDuration = value;
				OnPropertyChanged("InactivityDuration");
			}
		}

		/// <summary>
		/// Minimum character length to determine the number of characters a password needs.
		/// </summary>
		public int MinimumPasswordLength
		{
			get { return _minimumPasswordLength;}
			set
			{
				if (_minimumPasswordLength == value) return;
				_minimumPasswordLength = value;
				OnPropertyChanged("MinimumPasswordLength");
			}
		}

		/// <summary>
		/// Determines whether or not a password must include at least one special character.
		/// </summary>
		public bool PasswordMustIncludeSpecialChar
		{
			get{ return _passMustIncludeSpecial;}
			set
			{
				if (_passMustIncludeSpecial == value) return;
				_passMustIncludeSpecial = value;
				OnPropertyChanged("PasswordMustIncludeSpecialChar");
			}
		}

		/// <summary>
		/// Determines whether or not a password must include at least one digit between 0 and 9.
		/// </summary>
		public bool PasswordMustIncludeNumber
		{
			get { return _passMustIncludeNumber; }
			set
			{
				if (_passMustIncludeNumber == value) return;
				_passMustIncludeNumber = value;
				OnPropertyChanged("PasswordMustIncludeNumber");
			}
		}

		/// <summary>
		/// Determines whether or not a password must include at least one capital letter.
		/// </summary>
		public bool PasswordMustIncludeCapitalLetter
		{
			get { return _passMustIncludeCapLetter; }
			set
			{
				if (_passMustIncludeCapLetter == value) return;
				_passMustIncludeCapLetter = value;
				OnPropertyChanged("PasswordMustIncludeCapitalLetter");
			}
		}

		/// <summary>
		/// Determines if passwords are set to expire.
		/// </summary>
		public bool IsPasswordExpirationEnabled
		{
			get { return _isPasswordExpirationEnabled; }
			set
			{
				if (_isPasswordExpirationEnabled == value) return;
				_isPasswordExpirationEnabled = value;
				OnPropertyChanged("IsPasswordExpirationEnabled");
			}
		}

		/// <summary>
		/// Represents how long a password is valid before the user needs to change it.
		/// </summary>
		public TimeSpan PasswordExpiration
		{
			get { return _passwordExpiration; }
			set
			{
				if (_passwordExpiration == value) return;
				_passwordExpiration = value;
				OnPropertyChanged("PasswordExpiration");
			}
		}

		/// <summary>
		/// Represents how long before the expiration date the system should start prompting users to change their password.
		/// </summary>
		public TimeSpan PasswordWarning
		{
			get { return _passwordWarning; }
			set
			{
				if (_passwordWarning == value) return;
				_passwordWarning = value;
				OnPropertyChanged("PasswordWarning");
			}
		}
	}
}
