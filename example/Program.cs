// The example: log in to the PolicyServer, then browse its audit log.
using System;
using System.Windows.Forms;
using CydaNia;
using CydaNia.Client.Admin.Common.Controls;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.AdminTypes.QueryFilter;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // The using block spans the whole run, so the login dialog is disposed only after the
            // audit window has closed.
            using (LoginForm login = new LoginForm("PolicyServer"))
            {
                // Any result but OK, such as Cancel or the close box, ends the program before a
                // client is built.
                if (login.ShowDialog() != DialogResult.OK)
                    return;
                // The client takes the logged-in connection and its enterprise index, and the grid
                // below makes its calls through it.
                AdminClient client = new AdminClient("Example") { MC = login.MC, EnterpriseIndex = login.MC.EnterpriseIndex };
                Form window = new Form { Text = "Audit log - " + login.MC.EnterpriseName, Width = 1000, Height = 600 };
                AuditLogDisplayGrid grid = new AuditLogDisplayGrid { Dock = DockStyle.Fill, Client = client, Filter = new AuditLogQueryFilter() };
                window.Controls.Add(grid);
                // Binding runs on Load, after the grid has its Client and an empty filter and just
                // before the window first shows.
                window.Load += (sender, e) => grid.DataBind();
                Application.Run(window);
            }
        }
    }
}
