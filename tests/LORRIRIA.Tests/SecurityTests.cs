/*
 * Tests the Secure and Authorise helpers: password hashing, permissions granted through a group's
 * flags, audit trail entries, e-mail validation, lockout time and trial days. Each test calls the
 * static helpers directly on fresh User and Group objects.
 */
using System;
using LORRIRIA.Auth;
using LORRIRIA.Security;
using MTCommon.Extensions;
using Xunit;

namespace LORRIRIA.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void APasswordSetIsCheckedRightAndWrong()
        {
            var user = new User();
            Secure.SetPassword(user, "Secret#1");

            Assert.True(Secure.CheckPassword(user, "Secret#1"));
            // The password check is case-sensitive.
            Assert.False(Secure.CheckPassword(user, "secret#1"));

            var other = new User();
            Secure.SetPassword(other, "Secret#1");
            // The same password gives different hashes for two users, so the hash depends on more
            // than the password.
            Assert.NotEqual(user.PasswordHash, other.PasswordHash);
        }

        [Fact]
        public void APermissionIsGrantedAndRefusedByGroup()
        {
            // PermissionFlags is a long, so the enum flags are combined first and then cast.
            var signers = new Group { Name = "Signers", PermissionFlags = (long)(UserPermissions.SignReports | UserPermissions.DownloadData) };
            var viewers = new Group { Name = "Viewers", PermissionFlags = (long)UserPermissions.DownloadData };
            var user = new User { IsActive = true };

            Assert.True(Secure.HasPermission(user, signers, UserPermissions.SignReports));
            Assert.False(Secure.HasPermission(user, viewers, UserPermissions.SignReports));
            // An inactive user is refused even when the group grants the permission.
            user.IsActive = false;
            Assert.False(Secure.HasPermission(user, signers, UserPermissions.SignReports));
        }

        [Fact]
        public void AnAuditTrailEntryHoldsTheUserTheTextAndTheTime()
        {
            var time = new DateTime(2024, 3, 5, 10, 30, 0);
            var entry = Secure.CreateAuditTrailEntry("Signed report", "alice", time);

            Assert.Equal("alice", entry.Username);
            Assert.Equal("Signed report", entry.Description);
            // Timestamp is held as a UTC binary value; FromUTCBinary turns it back into the time
            // that was passed in.
            Assert.Equal(time, entry.Timestamp.FromUTCBinary());
        }

        [Fact]
        public void AnEMailAddressWithAOneLetterPartIsValid()
        {
            Assert.True("j.smith@example.com".IsValidEmail());
            Assert.False("j..smith@example.com".IsValidEmail());
        }

        [Fact]
        public void ALockoutLastsItsTimeFromTheLastLockout()
        {
            var now = DateTime.Now;
            // The lockout began ten minutes ago. A 30-minute lockout leaves 20 minutes; a 5-minute
            // lockout has already ended and gives zero, not a negative span.
            var user = new User { LastLockoutDate = now.AddMinutes(-10).ToUTCBinary() };

            Assert.Equal(20, Math.Round(Secure.GetLockoutTimeRemaining(user, TimeSpan.FromMinutes(30), now).TotalMinutes));
            Assert.Equal(TimeSpan.Zero, Secure.GetLockoutTimeRemaining(user, TimeSpan.FromMinutes(5), now));
        }

        [Fact]
        public void TheTrialRunsThirtyDaysAndEndsWhenTheClockIsSetBack()
        {
            var start = new DateTime(2024, 1, 1, 9, 0, 0);

            // The arguments are the trial start, the last check and now. One hour in leaves 30
            // days, day 29 leaves 1 and day 30 leaves 0. A now before the start ends the trial, as
            // does a now two hours before the last check. A now only 59 minutes before the last
            // check still leaves 30 - 20 = 10 days.
            Assert.Equal(30, Authorise.GetDaysRemaining(start, start, start.AddHours(1)));
            Assert.Equal(1, Authorise.GetDaysRemaining(start, start.AddDays(28), start.AddDays(29)));
            Assert.Equal(0, Authorise.GetDaysRemaining(start, start.AddDays(29), start.AddDays(30)));
            Assert.Equal(0, Authorise.GetDaysRemaining(start, start, start.AddDays(-1)));
            Assert.Equal(0, Authorise.GetDaysRemaining(start, start.AddDays(20), start.AddDays(20).AddHours(-2))); // set back to before the last check
            Assert.Equal(10, Authorise.GetDaysRemaining(start, start.AddDays(20), start.AddDays(20).AddMinutes(-59))); // a clock corrected by minutes
        }
    }
}
