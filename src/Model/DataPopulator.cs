/*
 * Seeds sample data: two users and 26 items, each added through the shared view models.
 */
using System.IO.IsolatedStorage;
using System.Data.Linq;

namespace StockManager.Model
{
    public class DataPopulator
    {

        public static void PopulateUser()
        {
            User user1 = new User();
            user1.Username = "aaa";
            user1.Password = "aaa";
            App.UserViewModel.AddUser(user1);
            User user2 = new User();
            user2.Username = "bbb";
            user2.Password = "bbb";
            App.UserViewModel.AddUser(user2);
        }
        public static void PopulateItem() {
            // For i = 1, character 65 gives "A", so the unit becomes "AA", the description "AAAA",
            // the opening stock 11 and the reorder level 4; i = 26 ends at "ZZZZ".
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
