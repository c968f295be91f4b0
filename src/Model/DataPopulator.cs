using System.IO.IsolatedStorage;
using System.Data.Linq;

namespace StockManager.Model
{
    public class DataPopulator
    {

        /// <summary>
        /// Adds two sample users whose password equals the username.
        /// </summary>
        public static void PopulateUser()
        {
            User i = new User();
            i.Username = "aaa";
            i.Password = "aaa";
            App.UserViewModel.AddUser(i);
            User i1 = new User();
            i1.Username = "bbb";
            i1.Password = "bbb";
            App.UserViewModel.AddUser(i1);
        }
        public static void PopulateItem() {
            // i + 64 gives the letters A to Z. For i = 1 the description is "AAAA", the unit "AA",
            // opening stock 11 and reorder level 4.
            for (int i = 1; i <= 26; i++)
            {

                Item itemAdd = new Item();
                itemAdd.Description = ((char)(i + 64)).ToString();
                itemAdd.Description = itemAdd.Description + itemAdd.Description;
                itemAdd.UnitOfMeasurement = itemAdd.Description;
                itemAdd.Description = itemAdd.Description + itemAdd.Description;
                itemAdd.OpeningStock = (i+10);
                itemAdd.ReorderLevel = (i+3);

                App.ItemViewModel.AddItem(itemAdd);
            }
            
        }
    }
}
