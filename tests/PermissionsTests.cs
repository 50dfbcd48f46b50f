/*
 * Checks that, for each UserRights value, the rights that ApplicationHelper.GetPermissions grants
 * include every right that those rights depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Utils;
using Xunit;

namespace TellaLin.Tests
{
    public class PermissionsTests
    {
        [Fact]
        public void EveryRoleHoldsTheRightsItsRightsRequire()
        {
            // PermissionDependencies is a private instance field, so it is read by reflection from
            // a new Permissions.
            var dependencies = (Dictionary<string, string[]>)typeof(Permissions)
                .GetField("PermissionDependencies", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new Permissions());
            foreach (UserRights role in Enum.GetValues(typeof(UserRights)))
            {
                var rights = ApplicationHelper.GetPermissions(role);
                // A right with no entry in the table requires nothing and is skipped.
                foreach (var right in rights.Where(dependencies.ContainsKey))
                    Assert.All(dependencies[right], required => Assert.Contains(required, rights));
            }
        }
    }
}
