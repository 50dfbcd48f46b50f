// Stands in for the application server's project and customer services: hands on to the core's project
// service and reads the customers of the mandant database.
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client.CustomerService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Dao;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;

namespace AppServer.CoreServices
{
    public class ProjectService : CoreService, IProjectService, ICustomerService
    {
        private static List<ProjectDto> Search(ITellaLinConnection connection, ProjectSearchDto search)
        {
            var projects = Factory.ProjectService.SearchProjects(connection, new ProjectSearchStub { ProjectIds = search.ProjectIds, ProjectCode = search.ProjectCode, EnrichWithTasks = search.EnrichWithTasks });
            if (search.ProjectLifeCycle != ProjectLifeCycle.Undefined)
                projects = projects.Where(p => (p.ProjectLifeCycle & search.ProjectLifeCycle) != 0).ToList();
            if (search.InTimeFrame)
                projects = projects.Where(p => !p.IsProjectTimeLimited || (p.StartDate <= DateTime.Today && (p.EndDate == DateTime.MinValue || DateTime.Today <= p.EndDate))).ToList();
            var customers = Customers(connection, null);
            return projects.Select(p => new ProjectDto
            {
                Id = p.Id,
                ProjectName = p.ProjectName,
                ProjectDescription = p.ProjectDescription,
                ProjectCode = p.ProjectCode,
                IsProjectTimeLimited = p.IsProjectTimeLimited,
                StartDate = p.StartDate == DateTime.MinValue ? (DateTime?)null : p.StartDate,
                EndDate = p.EndDate == DateTime.MinValue ? (DateTime?)null : p.EndDate,
                ProjectAvailability = p.ProjectAvailability,
                TaskList = p.TaskList?.Select(t => new TaskDto { Id = t.Id, TaskNameId = t.TaskNameId, TaskDescription = t.Description, TaskCode = t.TaskNameId }).ToList() ?? new List<TaskDto>(),
                Customer = search.EnrichWithUserDefinedCustomer ? customers.FirstOrDefault(c => c.Id == p.CustomerId) : null
            }).ToList();
        }

        private static List<CustomerDto> Customers(ITellaLinConnection connection, Func<Customer, bool> filter)
        {
            using (var mapper = Mapper(connection))
                return mapper.Query<Customer>().Where(filter ?? (c => true))
                    .Select(c => new CustomerDto { Id = c.Id, CustomerName = c.CustomerName, CustomerCode = c.CustomerCode, CustomerRefNr = c.CustomerRefNr }).ToList();
        }

        public List<ProjectUserRelationDto> ExportProjectUserRelations(out TpFault fault, TpAuthentication authentication, ProjectSearchDto search)
            => Call(authentication, out fault, c =>
            {
                var users = Factory.UserService.SearchUsers(c, new TellaLin.Dao.Users.UserSearchStub());
                return Search(c, search).Where(p => p.ProjectAvailability == ProjectAvailability.AvailableForAll)
                    .SelectMany(p => users.Select(u => new ProjectUserRelationDto { ProjectId = p.Id, Id = u.Id })).ToList();
            });

        public ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId)
            => Call(authentication, out fault, c => Search(c, new ProjectSearchDto { ProjectIds = new List<Guid> { projectId }, EnrichWithTasks = true }).FirstOrDefault());

        public IAsyncResult BeginLoadProject(TpAuthentication authentication, Guid projectId, AsyncCallback callback, object state)
            => Begin(() => Tuple.Create(LoadProject(out var fault, authentication, projectId), fault), callback, state);

        public ProjectDto EndLoadProject(out TpFault fault, IAsyncResult result) => End<ProjectDto>(out fault, result);

        public List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto search)
            => Call(authentication, out fault, c => Search(c, search));

        public IAsyncResult BeginSearchAuthorizedProjects(TpAuthentication authentication, ProjectSearchDto search, AsyncCallback callback, object state)
            => Begin(() => Tuple.Create(SearchProjects(out var fault, authentication, search), fault), callback, state);

        public List<ProjectDto> EndSearchAuthorizedProjects(out TpFault fault, IAsyncResult result) => End<List<ProjectDto>>(out fault, result);

        public List<CustomerDto> SearchActiveCustomers(out TpFault fault, TpAuthentication authentication, CustomerSearchDto search)
            => Call(authentication, out fault, c => Customers(c, x => string.IsNullOrEmpty(search.CustomerCode) || string.Equals(x.CustomerCode, search.CustomerCode, StringComparison.OrdinalIgnoreCase)));

        public IAsyncResult BeginSearchActiveCustomers(TpAuthentication authentication, CustomerSearchDto search, AsyncCallback callback, object state)
            => Begin(() => Tuple.Create(SearchActiveCustomers(out var fault, authentication, search), fault), callback, state);

        public List<CustomerDto> EndSearchActiveCustomers(out TpFault fault, IAsyncResult result) => End<List<CustomerDto>>(out fault, result);

        public List<CustomerDto> LoadCustomers(out TpFault fault, TpAuthentication authentication, List<Guid> customerIds)
            => Call(authentication, out fault, c => Customers(c, x => customerIds.Contains(x.Id)));
    }
}
