/*
 * Exposes typing history to the view. HistoryItems is loaded once from History.QueryHistory at
 * construction, while CurrentHistoryItems reads History.CurrentSessionHistory on every get. Change
 * notices raised by History are relayed under the same name, so a binding to that property name
 * refreshes.
 */
using T3Models;
using System.Collections.Generic;

namespace T3ViewModels
{
    public class HistoryVM:VMBase
    {
        private List<List<string>> historyItems;
        public List<List<string>> HistoryItems
        {
            get { return historyItems; }
            set 
            { 
                historyItems = value; 
                this.OnPropertyChanged("HistoryItems");
            }
        }

        private List<List<string>> currentHistoryItems;
        public List<List<string>> CurrentHistoryItems 
        {
            get { return History.CurrentSessionHistory;}
            set
            {
                currentHistoryItems = value;
            }
        }
        
        public HistoryVM()
        {
            historyItems = History.QueryHistory();
            History.OnPropertyChanged += new System.Action<string>(History_OnPropertyChanged);
        }
         
        void History_OnPropertyChanged(string obj)
        {
            this.OnPropertyChanged(obj);
        }

        /// <summary>
        /// Static, so history can be logged through the model without a view model instance.
        /// </summary>
        public static void RegisterHistory()
        {
            History.LogHistory();
        }
    }
}
