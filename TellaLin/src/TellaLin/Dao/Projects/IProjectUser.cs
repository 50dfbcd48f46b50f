/*
 * Pairs a project Id with a user Id; IProjectUserRelation builds on it.
 */
using System;

namespace TellaLin.Dao.Projects
{
    public interface IProjectUser
    {
        Guid ProjectId { get; set; }
        Guid UserId { get; set; }
    }
}
