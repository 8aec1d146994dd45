/*
 * Supplies a picker with one column of five image items and records which row the user chooses.
 * The constructor builds that column from GetValues and wires ItemSelectedCommand. The command
 * turns the chosen row number into text and stores it in SelectedItem, whose setter raises
 * PropertyChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace UltimateTexasHoldem
{
    public class BonusModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until the first selection.
        /// </summary>
        private string selectedItem;

        public event PropertyChangedEventHandler PropertyChanged;
        public Command ItemSelectedCommand { get; }
        public string SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                this.selectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// The outer list holds one entry per column, so this has a single column.
        /// </summary>
        public List<IList<object>> ItemsSource { get; set; }

        public BonusModel()
        {
            this.ItemsSource = new List<IList<object>>
            {
                GetValues().Cast<object>().ToList(),
            };

            // The parameter carries column, row and a list of ints; only the row is read.
            this.ItemSelectedCommand = new Command<Tuple<int, int, IList<int>>>(tuple =>
            {
                var selectedRow = tuple.Item2;

                // Going through the property rather than the field raises the notification; for
                // example, row 2 gives "2".
                this.SelectedItem = selectedRow.ToString();
            });
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static IList<CustomItemModel> GetValues()
        {
            // The order of this list fixes the row indexes 0 to 4 that the command reports.
            var items = new List<CustomItemModel> { new CustomItemModel(), new CustomItemModel(), new CustomItemModel(), new CustomItemModel(), new CustomItemModel() };

            items[0].ImageRef = "Free100";
            items[1].ImageRef = "Free200";
            items[2].ImageRef = "Free300";
            items[3].ImageRef = "Free400";
            items[4].ImageRef = "Free500";

            return items;
        }
    }
}
