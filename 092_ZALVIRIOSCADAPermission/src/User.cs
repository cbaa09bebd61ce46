/*
 * A login account. The password is stored as a lowercase hex MD5 digest, alongside a level, an
 * auto-logoff interval in minutes and the permissions attached to the account. Login and
 * ModifyPassword go through Verification, which tries to DES-decrypt the submitted password, falls
 * back to the raw text, compares digests and counts consecutive failures. From the fifth failure
 * on, the account locks for 2^(failures−5) minutes. The Password setter hashes any value whose
 * length is not 32, so a 32-character value read back from JSON is kept unchanged. The permission
 * list is not serialized and changes through AddPermission and RemovePermission.
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;

namespace ZALVIRIO.SCADA.Permission
{
    public sealed class User : BaseObject
    {
        #region Property

        private List<Permission> _permissions;

        [JsonIgnore]
        public List<Permission> Permissions { get => _permissions ?? (_permissions = new List<Permission>()); set { if (_permissions != value) { _permissions = value; OnPropertyChanged(nameof(Permissions)); } } }

        private string _password;

        /// <summary>
        /// The incoming value is compared with the stored digest before any hashing, so assigning
        /// the current digest again raises no change.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                if (_password == value)
                {
                    return;
                }

                // "abc" is hashed, while any 32-character string is stored as is, even a plain
                // password of that length.
                _password = Md5Password(value);
                OnPropertyChanged(nameof(Password));
            }
        }

        private Level _userLevel;

        public Level UserLevel
        {
            get => _userLevel;
            set { if (_userLevel != value) { _userLevel = value; OnPropertyChanged(nameof(UserLevel)); } }
        }
        private int _expiredInterval = 10;

        private int _autoLogOffInterval = 10;

        /// <summary>
        /// 自动登出 分钟
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int AutoLogOffInterval { get => _autoLogOffInterval; set { if (_autoLogOffInterval != value) { _autoLogOffInterval = value; OnPropertyChanged(nameof(AutoLogOffInterval)); } } }

        public int LoginFailCount { get; private set; } = 0;

        public DateTime UnLockTime { get; private set; } = DateTime.MinValue;

        public bool Enabled { get; set; } = false;

        public UserConfig UserConfig { get; set; }

        #endregion

        #region Ctor

        public User() { }

        public User(string name, string password, UserGroup parent, Level level = Level.Normal, string description = null)
        {
            Parent = parent;
            Name = name;
            // The constructor hashes here, and the resulting 32-character digest then passes
            // through the setter unchanged, so the stored value is a single hash. ResetPassword
            // and ModifyPassword rely on the same step.
            Password = HashPassword(password);
            UserLevel = level;
            Description = description;
        }

        public User(string name) { this.Name = name; }

        #endregion

        #region Function

        public InvokeResult Login(string name, string password)
        {
            // The name must equal this user's Name exactly, otherwise the login fails without
            // counting toward lockout.
            return Verification(name, password);
        }

        public InvokeResult ResetPassword(string newPassword)
        {
            // Takes the new password as plain text, with no decryption and no check of the old
            // one, and always reports success.
            Password = HashPassword(newPassword);
            return new InvokeResult { IsSuccess = true, Message = "password is update" };
        }

        public InvokeResult ModifyPassword(string oldPassword, string newPassword)
        {
            // Verifying the old password counts toward lockout, so wrong old passwords can lock
            // the account.
            var ret = Verification(Name, oldPassword);
            if (ret.IsSuccess)
            {
                string np;
                try
                {
                    // The new password is decrypted if possible and otherwise used as typed, the
                    // same fallback Verification applies.
                    np = Helper.PremissionHelper.DesDecrypt(newPassword);
                }
                catch (Exception)
                {
                    np = newPassword;
                }

                Password = HashPassword(np);
                ret.Message = "password is updated!";
            }
            else
            {
                ret.Message = "password fail to updated!";
            }

            return ret;
        }

        private InvokeResult Verification(string userName, string password)
        {
            // Starts as success, and each failing branch below switches it off.
            var ret = new InvokeResult { IsSuccess = true };
            string cpassword = "";
            try
            {
                // When decryption throws, the submitted text is treated as plain text.
                cpassword = Helper.PremissionHelper.DesDecrypt(password);
            }
            catch (Exception)
            {
                cpassword = password;
            }

            if (userName != Name)
            {
                ret.IsSuccess = false;
                ret.Message = "用户名和密码按错误";
            }
            else
            {
                // While the current time has not passed UnLockTime, every attempt is rejected
                // without checking the password or raising the counter. DateTime.MinValue means
                // the account is not locked.
                if (DateTime.Now > UnLockTime)
                {
                    if (HashPassword(cpassword) != Password)
                    {
                        ret.IsSuccess = false;
                        ret.Message = "用户名或密码错误";
                        // Trace: the 3rd failure reports 2 chances left, and the 5th locks for 2^0
                        // = 1 minute. After each lock expires, the 6th failure locks for 2 minutes
                        // and the 7th for 4. Only a successful login resets the counter.
                        LoginFailCount += 1;
                        //少于5次给出重试机会,做登陆失败
                        if (LoginFailCount >= 5)
                        {
                            ret.Message = $"您的账户将被锁定{Math.Pow(2, (LoginFailCount - 5))}分钟";
                            UnLockTime = DateTime.Now.AddMinutes(Math.Pow(2, (LoginFailCount - 5)));
                        }
                        else if (LoginFailCount > 2)
                        {
                            // The first two failures keep the generic message.
                            ret.Message = $"您已连续{LoginFailCount}次密码输入错误,剩余{Math.Max(0, 5 - LoginFailCount)}次机会,";
                        }
                    }
                    else
                    {
                        // A correct password clears both the counter and the lock.
                        LoginFailCount = 0;
                        UnLockTime = DateTime.MinValue;
                    }
                }
                else
                {
                    ret.IsSuccess = false;
                    // The remaining minutes are rounded up, so 1.2 minutes left shows as 2.
                    ret.Message = $"您的账户已被锁定,请在{Math.Ceiling((UnLockTime - DateTime.Now).TotalMinutes)}分钟后重试";
                }
            }

            return ret;
        }
        #endregion

        internal void RemovePermission(Permission permission)
        {
            // Removing a permission that is not in the list is a no-op.
            if (Permissions.Contains(permission))
            {
                Permissions?.Remove(permission);
            }
        }

        internal List<Permission> GetPermission()
        {
            return Permissions;
        }

        internal void AddPermission(Permission permission)
        {
            // A null permission is ignored, and Contains keeps the same permission from being
            // added twice.
            if (permission == null)
            {
                return;
            }

            if (!Permissions.Contains(permission))
            {
                Permissions?.Add(permission);
            }
        }
        #region Protected

        public string GetPassword()
        {
            return Password;
        }

        public List<Permission> GetPermissions()
        {
            return Permissions;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // Any name is reported as unique for users.
            return true;
        }

        #endregion

        #region Private
        /// <summary>
        /// A null value stays null, and a 32-character value is taken as an existing digest.
        /// </summary>
        private string Md5Password(string str)
        {
            if (str != null)
            {
                if (str.Length == 32)
                    return str;
                return HashPassword(str);
            }
            else
                return null;
        }

        private string HashPassword(string str)
        {
            if (str == null)
                return null;
            // Leading and trailing whitespace is trimmed before hashing, so " pw " and "pw"
            // produce the same digest. Non-ASCII text is encoded with the runtime's
            // Encoding.Default.
            byte[] buffer = Encoding.Default.GetBytes(str.Trim());
            MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            // The 16-byte hash becomes 32 lowercase hex characters without dashes, the length
            // Md5Password treats as already hashed.
            return BitConverter.ToString(md5CryptoServiceProvider.ComputeHash(buffer)).Replace("-", "").ToLower();
        }
        #endregion

        public override bool SetPropertyValue(string propertyName, object value)
        {
            try
            {
                // UserLevel also accepts numeric input. For example, "3" or 3 becomes (Level)3,
                // and anything else goes to the base setter. Exceptions are logged and reported as
                // false.
                if (propertyName == nameof(UserLevel) && int.TryParse(Convert.ToString(value), out var m2))
                {
                    UserLevel = (Level)m2;
                    return true;
                }
                return base.SetPropertyValue(propertyName, value);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return false;
            }
        }
    }
}
