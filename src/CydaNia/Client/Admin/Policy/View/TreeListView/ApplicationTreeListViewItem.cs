using System;
using CydaNia.Client.Admin.Policy.Data;
using CydaNia.Data.ClientTypes;

namespace CydaNia.Client.Admin.Policy.View.TreeListView
{
    public class ApplicationTreeListViewItem : System.Windows.Forms.TreeListViewItem
    {
        public ApplicationTreeListViewItem(CydaNiaApplication cydaNiaApplication)
        {
            Tag = cydaNiaApplication;
            Text =
                MaFormat.FormatEnum<CydaNiaApplication>(BrandedResources.ResourceManager,
                    cydaNiaApplication);
            // Maps by name, so every CydaNiaApplication value needs an ApplicationIcon member of
            // the same name, or Enum.Parse throws. An undefined value also throws.
            ImageIndex = (int)(Enum.Parse(typeof (ApplicationIcon),
                (Enum.GetName(typeof (CydaNiaApplication), cydaNiaApplication))));
        }
    }
}
