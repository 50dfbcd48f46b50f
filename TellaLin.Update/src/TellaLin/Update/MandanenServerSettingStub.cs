/*
 * Stub mandant server settings for the update provider: the logon-method accessors throw
 * NotSupportedException, and experimental features always report false.
 */
using System;
using TellaLin.Enums.Configuration;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Update
{
	public class MandanenServerSettingStub : IMandantenServerSettings
	{
		public LogonMethod GetEmployeeLogonMethod(string customerToken)
		{
			throw new NotSupportedException();
		}

		public void SetEmployeeLogonMethod(string customerToken, LogonMethod logonMethod)
		{
			throw new NotSupportedException();
		}

		public bool GetExperimentalFeatures(string customerToken)
		{
			return false;
		}
	}
}
