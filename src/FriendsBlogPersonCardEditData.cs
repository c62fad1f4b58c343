/*
 * Backs the person-card edit pickers. Provinces and cities come from the parallel strProvince and
 * strCity arrays; the year, month and day lists start from a 0 entry that means not set. Choosing
 * a province rebuilds the cities through SetCity, and SelectMonths and SelectDays rebuild the
 * lists below a chosen year or month. GetAddress splits a stored address back into province and
 * city.
 */
using System;
using System.Collections.Generic;

public class FriendsBlogPersonCardEditData {
    private Dictionary<string, List<string>> m_DicAddress = new Dictionary<string, List<string>>();

    private FriendsBlogAddressDataCollection m_Provices = new FriendsBlogAddressDataCollection();
    private FriendsBlogAddressDataCollection m_Citys = new FriendsBlogAddressDataCollection();

    private FriendsBlogBirthDayDataCollection m_Years = new FriendsBlogBirthDayDataCollection();
    private FriendsBlogBirthDayDataCollection m_Months = new FriendsBlogBirthDayDataCollection();
    private FriendsBlogBirthDayDataCollection m_Days = new FriendsBlogBirthDayDataCollection();

    public FriendsBlogAddressDataCollection GetProviceDataCollection() { return this.m_Provices; }
    public FriendsBlogAddressDataCollection GetCityDataCollection() { return this.m_Citys; }

    public void InitAddress() {
        this.m_DicAddress.Clear();
        var data = Singleton<PlayerInfoManger>.instance;
        int count = data.strProvince.Length;
        for (int i = 0; i < count; i++) {
            var province = data.strProvince[i];
            // Only the first occurrence of a province name is kept; its cities come from strCity
            // at the same index.
            if (this.m_DicAddress.ContainsKey(province) == false) {
                var citys = new List<string>();
                var scitys = data.strCity[i];
                for (int j = 0; j < scitys.Length; j++) {
                    citys.Add(scitys[j]);
                }
                this.m_DicAddress.Add(province, citys);
            }
        }
        this.m_Provices.Clear();
        this.m_Provices.SetInfos(new List<string>(m_DicAddress.Keys));
        this.m_Provices.AcceptChanges();
        // Clear above reset the province selection to 0, so the city list starts with the first
        // province's cities.
        this.SetCity(this.m_Provices.selectIndex);
    }

    public void SetCity(int index) {
        this.m_Citys.Clear();
        this.m_Citys.selectIndex = 0;
        var strProvince = this.m_Provices.GetDataValueAt(index).M_Address;
        // A province name that is missing from the map leaves the city list empty.
        if (m_DicAddress.ContainsKey(strProvince)) {
            this.m_Citys.SetInfos(m_DicAddress[strProvince]);
        }
        this.m_Citys.AcceptChanges();
    }

    public string GetProvince(int index) {
        return this.m_Provices.GetDataValueAt(index).M_Address;
    }

    public string GetCity() {
        return this.m_Citys.GetDataValueAt(this.m_Citys.selectIndex).M_Address;
    }

    public string GetCity(int index) {
        return this.m_Citys.GetDataValueAt(index).M_Address;
    }



    public FriendsBlogBirthDayDataCollection GetYearsDataCollection() { return this.m_Years; }
    public FriendsBlogBirthDayDataCollection GetMonthsDataCollection() { return this.m_Months; }
    public FriendsBlogBirthDayDataCollection GetDaysDataCollection() { return this.m_Days; }

    public string GetStrYear() {
        return this.m_Years.GetDataValueAt(this.m_Years.selectIndex).M_StrDay;
    }

    public string GetStrMonth() {
        return this.m_Months.GetDataValueAt(this.m_Months.selectIndex).M_StrDay;
    }

    public string GetStrDay() {
        return this.m_Days.GetDataValueAt(this.m_Days.selectIndex).M_StrDay;
    }

    public void InitBirthDay() {
        var dt = DateTime.Now;
        this.m_Years.Clear();
        // Index 0 holds the 0 entry. Indices 1 to 120 hold the current year and the 119 years
        // before it, newest first.
        this.m_Years.AddInfo(0);
        for (int i = 0; i < 120; i++) {
            this.m_Years.AddInfo(dt.Year - i);
        }
        this.m_Years.AcceptChanges();

        this.SetMonth(0);
        this.SetDays(0, 0);
    }

    public void SetMonth(int year) {
        this.m_Months.Clear();
        if (year == 0) {
            this.m_Months.AddInfo(0);
        } else {
            for (int i = 1; i <= 12; i++) {
                this.m_Months.AddInfo(i);
            }
        }
        this.m_Months.AcceptChanges();
    }

    public void SetDays(int year, int month) {
        this.m_Days.Clear();
        if (year == 0) {
            this.m_Days.AddInfo(0);
        } else {
            // DaysInMonth sets the list length; for example, month 2 gives 28 or 29 entries,
            // depending on whether the year is a leap year.
            var count = DateTime.DaysInMonth(year, month);
            for (int i = 1; i <= count; i++) {
                this.m_Days.AddInfo(i);
            }
        }
        this.m_Days.AcceptChanges();
    }

    public void SelectMonths() {
        // Selection index 0 is the year's 0 entry, so months and days fall back to single 0
        // entries.
        if (this.m_Years.selectIndex < 1) {
            this.SetMonth(0);
            this.SetDays(0, 0);
        } else {
            var year = this.m_Years.GetDataValueAt(this.m_Years.selectIndex).M_Day;
            // Otherwise the month selection goes back to index 0, the month list is refilled with
            // 1 to 12, and the days are rebuilt for month 1, which gives 31 entries.
            this.m_Months.selectIndex = 0;
            this.SetMonth(1);
            this.m_Days.selectIndex = 0;
            this.SetDays(year, 1);
        }
    }

    public void SelectDays() {
        if (this.m_Years.selectIndex < 0) {
            this.SetMonth(0);
            this.SetDays(0, 0);
        } else {
            // Rebuilds the days for the selected year and month without changing the day selection
            // index.
            this.SetDays(this.m_Years.GetDataValueAt(this.m_Years.selectIndex).M_Day, this.m_Months.GetDataValueAt(this.m_Months.selectIndex).M_Day);
        }
    }

    public void GetAddress(string address, out string province, out string city) {
        province = string.Empty;
        city = string.Empty;
        // An empty address falls back to the currently selected province and city.
        if (string.IsNullOrEmpty(address)) {
            province = this.m_Provices.GetDataValueAt(this.m_Provices.selectIndex).M_Address;
            city = this.m_Citys.GetDataValueAt(this.m_Citys.selectIndex).M_Address;
        } else {
            foreach (var pair in this.m_DicAddress) {
                // The first map key found anywhere in the address becomes the province; if none
                // matches, both outputs stay empty.
                if (address.Contains(pair.Key)) {
                    province = pair.Key;
                    // The text after the first province-length characters becomes the city only if
                    // it is non-empty, listed under that province and not the province name
                    // itself. Otherwise the selected city is used. For example, with province "AB"
                    // holding city "CD", the address "ABCD" gives "AB" and "CD".
                    var scity = address.Substring(province.Length);
                    city = string.IsNullOrEmpty(scity) ? this.m_Citys.GetDataValueAt(this.m_Citys.selectIndex).M_Address : pair.Value.Contains(scity) ? (scity != province ? scity : this.m_Citys.GetDataValueAt(this.m_Citys.selectIndex).M_Address) : this.m_Citys.GetDataValueAt(this.m_Citys.selectIndex).M_Address;
                    break;
                }
            }
        }
    }
}
