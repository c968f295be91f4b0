/*
 * Plain ledger row holding a date as text and four quantities; nothing here works out Balance from
 * the other values.
 */
using System.Runtime.CompilerServices;
using StockManager.Model;

namespace StockManager.ViewModel
{
    public class LedgerRow
    {
        public string Date { get; set; }
        public double Opening { get; set; }
        public double QuantityIn{ get; set; }
        public double QuantityOut { get; set; }
        public double Balance { get; set; }        
    }
}
