/*
 * Supplies rows for a list of portfolio documents, or a single placeholder row, depending on the
 * tag given at construction. The tag decides both Count and which layout GetView builds. For a tag
 * other than "E-Portfolio" or "no-data", Count is 0. Each document row shows the description,
 * category and remarks, the day of the document date, and a short month-plus-year text. If filling
 * a row fails, the error is reported through reusables.generalInsight and the view is returned as
 * far as it was built.
 */
using System;
using VelbeTix;
using System.Globalization;
using System.Reflection;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ParentPlus_Android.Model;
using System.Collections.Generic;
using Android.Runtime;


namespace ParentPlus_Android.Adapter
{
    public class E_PortfolioAdapter : BaseAdapter
    {
        Activity context;
        List<GetPortfolioDocumentsResultSet> value;
        string _tag;
        /// <summary>
        /// Rewritten on every Count read; it stays 0 when the tag is not recognised.
        /// </summary>
        int cnt;

        public E_PortfolioAdapter(Activity c, List<GetPortfolioDocumentsResultSet> _data, string tag)
        {
            context = c;
            value = _data;
            _tag = tag;
        }
        public override int Count
        {
            get {
                if (_tag == "E-Portfolio")
                {
                    cnt = value.Count;
                }
                else if (_tag == "no-data")
                {
                    cnt = 1;
                }
                return cnt;
            }

           
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                if (_tag == "no-data")
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.no_data_adapter_layout, parent, false);
                    TextView txtName = view.FindViewById<TextView>(Resource.Id.no_data_txtview);
                    txtName.Text = "No data to display.";
                }
                else
                {
                    if (_tag == "E-Portfolio")
                    {
                        // A new view is inflated on every call, so convertView is not reused here.
                        // value must hold an entry at position.
                        view = context.LayoutInflater.Inflate(Resource.Layout.portfoliolayout, null);
                        view.FindViewById<TextView>(Resource.Id.title).Text = value[position].Description;
                        view.FindViewById<TextView>(Resource.Id.subject).Text = value[position].PortfolioCategoryName;
                        view.FindViewById<TextView>(Resource.Id.title_desc).Text = value[position].Remarks;
                        view.FindViewById<TextView>(Resource.Id.title_datetext).Text = value[position].DocumentDate.Day.ToString();
                        DateTimeFormatInfo mfi = new DateTimeFormatInfo();
                        int month = value[position].DocumentDate.Month;
                        // The invariant month name is cut to three letters and upper-cased, so
                        // month 3 gives "March" and then "MAR". The next line appends the year
                        // directly, with no separator, giving MAR followed by the four year
                        // digits.
                        string portfolioMonth = mfi.GetMonthName(month).Substring(0, 3).ToUpper();
                        view.FindViewById<TextView>(Resource.Id.title_date).Text = portfolioMonth + value[position].DocumentDate.Year.ToString();
                    }
                }
            }
            catch (Exception Ex)
            {
                reusables.generalInsight(Ex,
                    GetType().Name,
                    MethodBase.GetCurrentMethod().Name);
            }
            return view;
        }


    }
}
