using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Brarovo.Troubleshooter.Service
{
    [RunInstallerAttribute(true)]
    public sealed partial class ProjectInstaller
    {
        private IContainer components;

        private ServiceProcessInstaller serviceProcessInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller = new ServiceProcessInstaller();
            var serviceInstaller = new ServiceInstaller()
                {
                    Description = "Сервис диагностики braratro",
                    DisplayName = "braratro Troubleshooter Service",
                    ServiceName = "braratroTroubleshooterService",
                    StartType = ServiceStartMode.Automatic
                };
            this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
            this.Installers.AddRange(new Installer[]
                                         {
                                             this.serviceProcessInstaller,
                                             serviceInstaller
                                         });
        }

        #endregion
    }
}
