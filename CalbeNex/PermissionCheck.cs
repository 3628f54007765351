/*
 * Answers permission questions for the current session user from two role-permission mapping lists
 * on App.UserSession.CurrentUserInfo: the general list and a limited-view list. Each overload
 * starts from true and denies access only when a list holds entries that rule it out. The overload
 * taking a name and two IDs forwards to the five-argument one with an empty permission name, which
 * turns on its module and requisition-type scoping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeNex.Common.Enums;
using CalbeNex.CoreServices;
using CalbeNex.Models;

namespace CalbeNex
{
    public static class PermissionCheck
    {
        public static bool HasPermission(string permissionName)
        {
            bool isLimitedViewUser = true;
            // Any user type other than Client passes every named check without the mapping list
            // being read.
            if (App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.Client)
            {
                return isLimitedViewUser;
            }

            // A null or empty name, or a null or empty list, leaves the result true; otherwise an
            // exact name match in the list is required.
            if (!String.IsNullOrEmpty(permissionName))
            {
                List<RolesPermissionMapping> userPermission = App.UserSession.CurrentUserInfo.RolesPermissionMappingLst;
                if (userPermission != null && userPermission.Count > 0)
                {
                    isLimitedViewUser = userPermission.Any(c => c.PermissionName == permissionName);
                }
            }

            return isLimitedViewUser;
        }

        public static bool HasPermission(string limitedViewPermissionName, int reqTypeID, int moduleID, bool checkViewOnly = false)
        {
            // Requisition type 0 and non-client users are allowed outright, before any list is
            // read.
            if (reqTypeID == 0 || App.UserSession.CurrentUserInfo.UserTypeID != (int)UserType.Client)
            {
                return true;
            }

            return HasPermission(string.Empty, limitedViewPermissionName, reqTypeID, moduleID, checkViewOnly);
        }

        public static bool HasPermission(string permissionName, string limitedViewPermissionName, int reqTypeID, int moduleID, bool checkViewOnly = false)
        {
            bool isLimitedViewUser = true;
            List<RolesPermissionMapping> userPermission = App.UserSession.CurrentUserInfo.RolesPermissionMappingLst;
            if (userPermission != null && userPermission.Count > 0)
            {
                if (!String.IsNullOrEmpty(permissionName))
                {
                    isLimitedViewUser = userPermission.Any(c => c.PermissionName == permissionName);
                }
                else
                {
                    isLimitedViewUser = true;
                }

                // Module scoping applies only when the name check passed and a requisition type is
                // given; a module absent from the limited-view list leaves the result as it is.
                if(isLimitedViewUser && reqTypeID !=0)
                {
                    List<RolesPermissionMapping> limitedViewpermission = App.UserSession.CurrentUserInfo.LimitedViewRolesPermissionMappingLst;
                    if (limitedViewpermission != null && limitedViewpermission.Count > 0 && limitedViewpermission.Any(x => x.ModuleID == moduleID))
                    {
                        // With checkViewOnly set, holding the limited-view permission for this
                        // module and type denies access.
                        if (checkViewOnly && userPermission.Any(c => c.ModuleID == moduleID && c.RequisitionTypeID == reqTypeID && c.PermissionName == limitedViewPermissionName))
                        {
                            isLimitedViewUser = false;
                        }

                        // Compared with string.Empty exactly, so a null name, which was set to
                        // true above, skips this block.
                        if (permissionName == string.Empty && isLimitedViewUser)
                        {
                            if (limitedViewpermission.Any(x => x.ModuleID == moduleID && x.RequisitionTypeID == reqTypeID))
                            {
                                // Example: the limited list holds (module 5, type 2) and the user
                                // lacks the limited-view permission for (5, 2), giving true; had
                                // the limited list held module 5 only with type 3, the else branch
                                // would give false.
                                isLimitedViewUser = !userPermission.Any(c => c.ModuleID == moduleID && c.RequisitionTypeID == reqTypeID && c.PermissionName == limitedViewPermissionName);
                            }
                            else
                            {
                                isLimitedViewUser = false;
                            }
                        }
                    }
                }
            }

            return isLimitedViewUser;
        }

        /// <summary>
        /// True unless the limited-view list names this module yet has no entry pairing it with the
        /// given requisition type.
        /// </summary>
        public static bool HasPermission(int requisitionTypeID, int moduleID)
        {
            List<RolesPermissionMapping> limitedViewpermission = App.UserSession.CurrentUserInfo.LimitedViewRolesPermissionMappingLst;
            if (limitedViewpermission != null && limitedViewpermission.Count > 0 && limitedViewpermission.Any(x => x.ModuleID == moduleID))
            {
                if (limitedViewpermission.Any(x => x.ModuleID == moduleID && x.RequisitionTypeID == requisitionTypeID))
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }
}
