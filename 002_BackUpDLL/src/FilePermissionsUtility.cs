/*
 * Checks whether the current Windows user holds a requested set of file system rights on a file or
 * directory. It reads the access rules and weighs those that apply to the user's SID or to any
 * group the user belongs to. The string overload checks the file's containing directory. Every
 * public entry point logs exceptions and reports false. The identity is captured once, when the
 * object is built.
 */
using Serilog;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace BackUpDLL
{
    public class FilePermissionsUtility
    {
        private WindowsIdentity _currentUser;
        private WindowsPrincipal _currentPrincipal;

        /// <summary>
        /// Later checks use the identity of the thread at construction time, not at call time.
        /// </summary>
        public FilePermissionsUtility()
        {
            _currentUser = WindowsIdentity.GetCurrent();
            _currentPrincipal = new WindowsPrincipal(_currentUser);
        }

        public bool HasAccess(string path, FileSystemRights right)
        {
            try
            {
                var file = new FileInfo(path);
                // Example: "C:\Backups\db.bak" is checked through the rules of "C:\Backups", not
                // through the rules of the file itself.
                return HasAccess(new FileInfo(file.DirectoryName), right);
            }
            catch (Exception e) 
            { 
                Log.Error(e, "string path, FileSystemRights right");
            }
            return false;
        }

        public bool HasAccess(DirectoryInfo directory, FileSystemRights right)
        {
            try
            {
                // Both explicit and inherited rules are read, with identities as SIDs, which the
                // SecurityIdentifier cast in HasFileOrDirectoryAccess relies on.
                AuthorizationRuleCollection acl = directory.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
                return HasFileOrDirectoryAccess(right, acl);
            }
            catch (Exception e)
            {
                Log.Error(e, "DirectoryInfo directory, FileSystemRights right");
            }
            return false;
        }

        public bool HasAccess(FileInfo file, FileSystemRights right)
        {
            try
            {
                // If GetAccessControl returns null, acl is null. Reading Count then throws inside
                // HasFileOrDirectoryAccess, which logs the exception and returns false.
                AuthorizationRuleCollection acl = file.GetAccessControl()?.GetAccessRules(true, true, typeof(SecurityIdentifier));
                return HasFileOrDirectoryAccess(right, acl);
            }
            catch (Exception e)
            {
                Log.Error(e, "FileInfo file, FileSystemRights right");
            }
            return false;
        }


        /// <summary>
        /// Precedence works in order: an explicit deny ends the scan with false. Failing that, an
        /// explicit allow gives true. Failing that, access needs an inherited allow and no
        /// inherited deny. An empty rule list gives false.
        /// </summary>
        private bool HasFileOrDirectoryAccess(FileSystemRights right, AuthorizationRuleCollection acl)
        {
            try
            {
                bool allow = false;
                bool inheritedAllow = false;
                bool inheritedDeny = false;

                for (int i = 0; i < acl.Count; i++)
                {
                    var currentRule = (FileSystemAccessRule)acl[i];
                    // If the current rule applies to the current user
                    if (_currentUser.User.Equals(currentRule.IdentityReference) ||
                            _currentPrincipal.IsInRole((SecurityIdentifier)currentRule.IdentityReference))
                    {

                        if (currentRule.AccessControlType.Equals(AccessControlType.Deny))
                        {
                            // A rule counts only when it covers every requested bit. With right =
                            // Read | Write, a deny of Write alone is ignored here, and so is an
                            // allow of Read alone.
                            if ((currentRule.FileSystemRights & right) == right)
                            {
                                if (currentRule.IsInherited)
                                {
                                    inheritedDeny = true;
                                }
                                else
                                {   // Non inherited "deny" takes overall precedence.
                                    return false;
                                }
                            }
                        }
                        else if (currentRule.AccessControlType
                                                .Equals(AccessControlType.Allow))
                        {
                            if ((currentRule.FileSystemRights & right) == right)
                            {
                                if (currentRule.IsInherited)
                                {
                                    inheritedAllow = true;
                                }
                                else
                                {
                                    allow = true;
                                }
                            }
                        }
                    }
                }

                if (allow)
                {   // Non inherited "allow" takes precedence over inherited rules.
                    return true;
                }
                return inheritedAllow && !inheritedDeny;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return false;
        }
    }
}
