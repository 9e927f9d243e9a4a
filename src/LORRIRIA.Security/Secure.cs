using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using Drarivia;
using LORRIRIA.Properties;
using LORRIRIA.Security.Audit;
using MTCommon.Extensions;

namespace LORRIRIA.Security
{
    /// <summary>
    /// Users, groups, permissions, passwords and the audit trail of the secure edition.
    /// </summary>
    public static partial class Secure
    {
        #region Members

        private const string SettingsProperty = "SecuritySettings";

        private static readonly object storeLock = new object();

        private static SecureEntities store;

        private static AuditTrailEntities auditStore;

        private static SecuritySettings settings;

        #endregion

        #region Properties

        /// <summary>
        /// Whether this is the secure edition: users log in, and what they do is audited.
        /// </summary>
        public static bool IsEnabled
        {
#if SECURE
            get { return true; }
#else
            get { return false; }
#endif
        }

        /// <summary>
        /// The user logged in, or null.
        /// </summary>
        public static User CurrentUser { get; internal set; }

        public static string CurrentUserName
        {
            get { return CurrentUser == null ? string.Empty : CurrentUser.Username; }
        }

        public static SecuritySettings Settings
        {
            get
            {
                if (settings == null)
                {
                    var saved = FindProperty(SettingsProperty);
                    settings = saved == null
                        ? new SecuritySettings()
                        : (SecuritySettings)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(saved.PropertyValue)));
                }
                return settings;
            }
        }

        public static List<User> Users
        {
            get { lock (storeLock) return Store.Users.Include("Group").OrderBy(a => a.UserID).ToList(); }
        }

        public static List<Group> Groups
        {
            get { lock (storeLock) return Store.Groups.Include("Users").OrderBy(a => a.GroupID).ToList(); }
        }

        public static List<AuditTrailEntry> AuditTrail
        {
            get { lock (storeLock) return AuditStore.AuditTrailEntries.OrderBy(a => a.Timestamp).ToList(); }
        }

        /// <summary>
        /// The names to filter the audit trail by, all users first.
        /// </summary>
        public static IEnumerable<string> AuditUsers
        {
            get { return new[] { SecurityRes.AllUsers }.Concat(AuditTrail.Select(a => a.Username).Distinct()); }
        }

        private static SecureEntities Store
        {
            get { return store ?? (store = new SecureEntities(MTDB.GetModelConnection("Security.Secure"))); }
        }

        private static AuditTrailEntities AuditStore
        {
            get { return auditStore ?? (auditStore = new AuditTrailEntities(MTDB.GetModelConnection("Security.AuditTrail"))); }
        }

        #endregion

        #region Passwords

        /// <summary>
        /// The digest that <see cref="HashVerifier"/> checks: SHA-256 with each word raised by its index.
        /// </summary>
        internal static byte[] GetBasicHash(string text)
        {
            byte[] sha;
            using (var algorithm = SHA256.Create())
                sha = algorithm.ComputeHash(Encoding.UTF8.GetBytes(text));
            var hash = new byte[32];
            for (int i = 0; i < 8; i++)
            {
                uint word = (uint)(sha[i * 4] << 24 | sha[i * 4 + 1] << 16 | sha[i * 4 + 2] << 8 | sha[i * 4 + 3]);
                BitConverter.GetBytes(unchecked(word + (uint)i)).CopyTo(hash, i * 4);
            }
            return hash;
        }

        internal static string GetBasicHashAsString(string text)
        {
            return Convert.ToBase64String(GetBasicHash(text));
        }

        /// <summary>
        /// Gives the user a new salted password and restarts its expiration.
        /// </summary>
        internal static void SetPassword(User user, string password)
        {
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            user.PasswordSalt = Convert.ToBase64String(salt);
            user.PasswordHash = GetBasicHashAsString(user.PasswordSalt + password);
            user.PasswordLastChanged = DateTime.Now.ToUTCBinary();
        }

        internal static bool CheckPassword(User user, string password)
        {
            return user != null && !string.IsNullOrEmpty(user.PasswordHash) && password != null &&
                   new HashVerifier().VerifyHash(Encoding.UTF8.GetBytes(user.PasswordSalt + password), Convert.FromBase64String(user.PasswordHash));
        }

        public static bool AuthenticateCurrentUser(string password)
        {
            return CheckPassword(CurrentUser, password);
        }

        /// <summary>
        /// Days until the current user's password expires; 0 or less when it must be changed now.
        /// </summary>
        public static int GetPasswordExpirationDaysLeft()
        {
            if (CurrentUser == null || CurrentUser.PasswordLastChanged == 0)
                return 0;
            if (!Settings.IsPasswordExpirationEnabled)
                return int.MaxValue;
            return (int)Math.Ceiling((DateTime.FromBinary(CurrentUser.PasswordLastChanged) + Settings.PasswordExpiration - DateTime.UtcNow).TotalDays);
        }

        public static void UpdateCurrentUserPassword(string password)
        {
            SetPassword(CurrentUser, password);
            Save();
            WriteToAuditTrail(string.Format(AuditTrailRes.ChangedPasswordFormat, CurrentUserName));
        }

        public static void ChangePassword(string oldPassword, string newPassword)
        {
            if (!AuthenticateCurrentUser(oldPassword))
                throw new ArgumentException(Properties.Resources.IncorrectPassword);
            UpdateCurrentUserPassword(newPassword);
        }

        /// <summary>
        /// Gives the user a new password that must be changed at the next log in, and mails it to the user.
        /// </summary>
        public static void ResetPassword(string username)
        {
            var user = GetUser(username);
            string password = SetTemporaryPassword(user);
            if (!SendTemporaryPassword(user, password))
            {
                CancelChanges(user); // the old password stays while a new one cannot reach its user
                return;
            }
            user.LoginAttempts = 0;
            user.LastLockoutDate = 0;
            Save();
            WriteToAuditTrail(string.Format(AuditTrailRes.ResetPasswordForUserFormat, user.Username), CurrentUser != null ? CurrentUserName : user.Username); // asked at the login window, by the user
        }

        /// <summary>
        /// Gives the user a new random password that must be changed at the next log in; returns it.
        /// </summary>
        private static string SetTemporaryPassword(User user)
        {
            string password = Guid.NewGuid().ToString("N").Substring(0, 10);
            SetPassword(user, password);
            user.PasswordLastChanged = 0;
            return password;
        }

        private static bool SendTemporaryPassword(User user, string password)
        {
            return SendNotice(user, SecurityRes.PasswordResetNotificationEmailSubject,
                       string.Format(SecurityRes.PasswordResetEmailBodyExtendedFormat, Environment.NewLine, user.Username, password),
                       SecurityRes.NewPasswordSent, SecurityRes.UnableToSendPasswordResetNoticeFormat);
        }

        #endregion

        #region Log in

        public static bool UserExists(string username)
        {
            return FindUser(username) != null;
        }

        public static LoginValidationResult LogInUser(string username, string password)
        {
            var user = FindUser(username);
            if (user == null)
                return LoginValidationResult.InvalidUsername;
            if (!user.IsActive)
                return LoginValidationResult.Deactivated;
            if (!CheckPassword(user, password))
                return LoginValidationResult.InvalidPassword;
            CurrentUser = user;
            return LoginValidationResult.Valid;
        }

        public static void LogoutCurrentUser()
        {
            if (CurrentUser == null)
                return;
            WriteToAuditTrail(AuditTrailRes.LoggedOut);
            CurrentUser = null;
        }

        public static int IncrementLoginAttempts(string username)
        {
            var user = GetUser(username);
            user.LoginAttempts++;
            Save();
            return (int)user.LoginAttempts;
        }

        public static void ResetLoginAttempts(string username)
        {
            var user = GetUser(username);
            user.LoginAttempts = 0;
            Save();
        }

        public static void LockUser(string username)
        {
            var user = GetUser(username);
            user.LastLockoutDate = DateTime.Now.ToUTCBinary();
            user.LoginAttempts = 0;
            Save();
            WriteToAuditTrail(AuditTrailRes.LockedOut, user.Username); // as stored, not as typed
        }

        public static void UnlockUser(string username)
        {
            var user = GetUser(username);
            user.LastLockoutDate = 0;
            user.LoginAttempts = 0;
            Save();
            WriteToAuditTrail(string.Format(AuditTrailRes.ResetLockoutFormat, username));
        }

        /// <summary>
        /// How long the user stays locked out.
        /// </summary>
        /// <exception cref="ArgumentException">if there is no such user.</exception>
        public static TimeSpan GetLockoutTimeRemainingForUser(string username)
        {
            return GetLockoutTimeRemaining(GetUser(username), Settings.LockoutTime, DateTime.Now);
        }

        internal static TimeSpan GetLockoutTimeRemaining(User user, TimeSpan lockoutTime, DateTime now)
        {
            if (user.LastLockoutDate == 0)
                return TimeSpan.Zero;
            var remaining = DateTime.FromBinary(user.LastLockoutDate) + lockoutTime - now.ToUniversalTime(); // between instants (stored in UTC), across a change of the clock too
            return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
        }

        #endregion

        #region Permissions

        public static bool CurrentUserHasPermission(UserPermissions permission)
        {
            return !IsEnabled || (CurrentUser != null && HasPermission(CurrentUser, CurrentUser.Group, permission));
        }

        /// <summary>
        /// Whether an active user of the group may do what the permission covers.
        /// </summary>
        internal static bool HasPermission(User user, Group group, UserPermissions permission)
        {
            return user.IsActive && group != null && ((UserPermissions)group.PermissionFlags & permission) == permission;
        }

        #endregion

        #region Users and groups

        /// <summary>
        /// Whether the administrator account has been set up.
        /// </summary>
        public static bool HasUsers
        {
            get { lock (storeLock) return Store.Users.Any(); }
        }

        /// <summary>
        /// Sets up the administrator account and its group, with every permission, on the first run.
        /// </summary>
        public static void CreateAdministrator(string password, string firstName, string lastName, string email)
        {
            var group = new Group { Name = SecurityConstants.AdminGroup };
            foreach (UserPermissions permission in Enum.GetValues(typeof(UserPermissions)))
                group.PermissionFlags |= (long)permission;
            var admin = new User { Username = SecurityConstants.Admin, FirstName = firstName, LastName = lastName, Email = email, IsActive = true, Group = group };
            SetPassword(admin, password);
            lock (storeLock)
            {
                Store.AddToGroups(group);
                Store.SaveChanges();
            }
        }

        public static void CreateUser(string username, long groupID, string firstName, string lastName, string email)
        {
            if (UserExists(username))
                throw new ArgumentException(SecurityRes.UsernameAlreadyExists);
            if (Users.Any(a => a.Email.Equals(email, StringComparison.InvariantCultureIgnoreCase)))
                throw new ArgumentException(SecurityRes.EmailAssignedToAnotherUser); // as editing a user refuses it
            var group = Groups.FirstOrDefault(a => a.GroupID == groupID);
            if (group == null)
                throw new ArgumentException(SecurityRes.GroupDoesNotExist);
            var user = new User { Username = username, FirstName = firstName, LastName = lastName, Email = email, IsActive = true, Group = group };
            string password = SetTemporaryPassword(user);
            Save();
            WriteToAuditTrail(string.Format(AuditTrailRes.CreatedUserFormat, username));
            SendTemporaryPassword(user, password);
        }

        public static void UpdateUser(User user)
        {
            if (user.Group == null)
                throw new ArgumentException(SecurityRes.UserMustBeAssignedToAGroup);
            Save();
        }

        public static void ActivateUser(User user)
        {
            user.IsActive = true;
            Save();
            WriteToAuditTrail(string.Format(AuditTrailRes.ActivatedUserFormat, user.Username));
        }

        public static void DeactivateUser(User user)
        {
            if (user.Username.Equals(SecurityConstants.Admin) || user == CurrentUser)
                throw new ArgumentException(SecurityRes.CannotUpdateAdminInfoUsingAnotherAccount);
            user.IsActive = false;
            Save();
            WriteToAuditTrail(string.Format(AuditTrailRes.DeactivatedUserFormat, user.Username));
        }

        public static void CreateGroup(Group group)
        {
            CheckGroupName(group);
            lock (storeLock)
            {
                Store.AddToGroups(group);
                Store.SaveChanges();
            }
            WriteToAuditTrail(string.Format(AuditTrailRes.CreatedGroupFormat, group.Name));
        }

        public static void UpdateGroup(Group group)
        {
            try
            {
                CheckGroupName(group);
            }
            catch (ArgumentException)
            {
                CancelChanges(group); // a rejected name is not kept for the next save
                throw;
            }
            Save();
            WriteToAuditTrail(string.Format(AuditTrailRes.UpdatedGroupFormat, group.Name));
        }

        public static void DeleteGroup(Group group)
        {
            if (group.Users.Count > 0)
                throw new ArgumentException(SecurityRes.UsersRemoveBeforeDeleteGroup);
            lock (storeLock)
            {
                Store.DeleteObject(group);
                Store.SaveChanges();
            }
            WriteToAuditTrail(string.Format(AuditTrailRes.DeletedGroupFormat, group.Name));
        }

        /// <summary>
        /// Puts back what the store holds for an edited user or group.
        /// </summary>
        public static void CancelChanges(EntityObject entity)
        {
            if (entity == null || entity.EntityState != System.Data.EntityState.Modified)
                return;
            lock (storeLock)
                Store.Refresh(RefreshMode.StoreWins, entity);
        }

        public static void SaveSettings()
        {
            var data = new MemoryStream();
            new BinaryFormatter().Serialize(data, Settings);
            lock (storeLock)
            {
                var saved = FindProperty(SettingsProperty);
                if (saved == null)
                {
                    saved = new Property { PropertyName = SettingsProperty };
                    Store.AddToProperties(saved);
                }
                saved.PropertyValue = Convert.ToBase64String(data.ToArray());
                Store.SaveChanges();
            }
        }

        private static void CheckGroupName(Group group)
        {
            if (string.IsNullOrWhiteSpace(group.Name))
                throw new ArgumentException(SecurityRes.GroupNameRequired);
            if (Groups.Any(a => a != group && a.Name.Equals(group.Name, StringComparison.InvariantCultureIgnoreCase)))
                throw new ArgumentException(SecurityRes.GroupAlreadyExists);
        }

        private static User FindUser(string username)
        {
            return Users.FirstOrDefault(a => a.Username.Equals(username, StringComparison.InvariantCultureIgnoreCase));
        }

        private static User GetUser(string username)
        {
            var user = FindUser(username);
            if (user == null)
                throw new ArgumentException(SecurityRes.UserDoesNotExist);
            return user;
        }

        private static Property FindProperty(string name)
        {
            lock (storeLock)
                return Store.Properties.FirstOrDefault(a => a.PropertyName == name);
        }

        private static void Save()
        {
            lock (storeLock)
                Store.SaveChanges();
        }

        #endregion

        #region Audit trail

        /// <summary>
        /// Records what the current user did.
        /// </summary>
        public static void WriteToAuditTrail(string description)
        {
            WriteToAuditTrail(description, CurrentUserName);
        }

        private static void WriteToAuditTrail(string description, string username)
        {
            if (!IsEnabled)
                return;
            lock (storeLock)
            {
                AuditStore.AddToAuditTrailEntries(CreateAuditTrailEntry(description, username, DateTime.Now));
                AuditStore.SaveChanges();
            }
        }

        internal static AuditTrailEntry CreateAuditTrailEntry(string description, string username, DateTime time)
        {
            return new AuditTrailEntry { Description = description, Username = username, Timestamp = time.ToUTCBinary() };
        }

        #endregion
    }
}
