/*
 * Drives the selected member's personal card and its edit form. When the view opens, the picker
 * data is initialised and bound, and the card is requested. On success, a user lookup for that one
 * member id is raised with this control as sender, and the reply (GETUSER_ACK) fills the card.
 * Edit loads the user's own profile into the form, and picker clicks refresh the labels. Save
 * sends the changes and, on success, updates the cached user and card data, redraws the card and
 * notifies the home page.
 */
using System;
using System.Collections.Generic;

public class FriendsBlogPersonCardControl : BaseViewControl<FriendsBlogPersonCardView> {
    protected override void OnInit() { }

    protected override void AddEvent() {
        AddCreateViewEvent(GameEvent.FRIENDSBLOGPERSONCARD_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGPERSONCARD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGPERSONCARD_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGUSER_GETUSER_ACK, OnGetUserAck);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGPERSONCARD_EDIT_CLICK, OnEditClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGPERSONCARD_SAVE_CLICK, OnSaveClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGPERSONCARD_EDIT_ITEM_CLICK, OnEditItemClick);
    }

    protected override void OnCreateView(params object[] objs) { }

    protected override void OnInitView(params object[] objs) {
        if (this.acn != null) {
            var data = DataShortcut.M_FriendsBlogHomePageData;
            // The picker data is initialised before its collections are handed to the view.
            data.InitAddress();
            data.InitBirthDay();
            this.acn.InitAddressDataView(data.GetProviceDataCollection(), data.GetCityDataCollection());
            this.acn.InitBirthDayDataView(data.GetYearsDataCollection(), data.GetMonthsDataCollection(), data.GetDaysDataCollection());

            var memberId = data.GetSelectMemberId();
            FriendsBlogMsg.OnPersonalCardReq(memberId, (success) => {
                if (!success)
                    return;
                List<long> userIds = new List<long>();
                userIds.Add(memberId);
                // Passing this as the second argument lets OnGetUserAck ignore replies to lookups
                // raised elsewhere.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGUSER_GETUSER, new object[] { userIds, this });
            });
        } else {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogPersonCard View Missing!");
        }
    }

    private void OnGetUserAck(params object[] objs) {
        if (objs[1] != (object)this)
            return;
        var userIds = (List<long>)objs[0];
        // Only the first id is used, which matches the single-id list sent from OnInitView.
        var buserInfo = DataShortcut.M_FriendsBlogUserData.GetInformation(userIds[0]);
        this.acn.RefreshObjState(true);
        var cardInfo = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberPersonCardInfo();
        var birthday = string.Empty;
        // The birthday text is year-month-day, or the year alone when the card has no full
        // birthday.
        if (cardInfo.M_HasBirthDay)
            birthday = cardInfo.M_Year + "-" + cardInfo.M_Month + "-" + cardInfo.M_Day;
        else
            birthday = cardInfo.M_Year;

        acn.RefreshCardWidget(buserInfo.M_Uid, buserInfo.NickName, buserInfo.SubName, buserInfo.M_Gender, cardInfo.M_Address, cardInfo.M_PersonInfo, birthday, cardInfo.M_MemberVip, cardInfo.M_ChargeVip, cardInfo.M_SGName, cardInfo.M_FamilyName, cardInfo.M_EmotionState, DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId());

        var homepagedata = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage();
        if (homepagedata != null)
            acn.RefeshMarkUseWidget(DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId(), homepagedata.M_Mark1, homepagedata.M_Mark2);
    }

    protected override void OnUpdate() { }

    public override void Reset() { 
        this.acn.ClearView();
    }

    private void OnEditClick(params object[] objs) {
        // The form is filled from the signed-in user's own data and the selected member's card.
        // The stored address string is split into province and city through GetAddress.
        BlogUser buserInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
        FriendsBlogPersonCardInfo cardInfo = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberPersonCardInfo();
        string province = string.Empty, city = string.Empty;
        DataShortcut.M_FriendsBlogHomePageData.GetAddress(cardInfo.M_Address, out province, out city);
        this.acn.RefreshEditWidget(buserInfo.M_Gender, buserInfo.SubName, cardInfo.M_PersonInfo, province, city, cardInfo.M_Year, cardInfo.M_Month, cardInfo.M_Day, cardInfo.M_EmotionState);
    }

    private void OnSaveClick(params object[] objs) {
        // Argument layout: 0 is the sub-name, 1 the sex as an int, 2 the address, 3 the
        // self-description, 4 to 6 the year, month and day as text, and 7 the emotion state as an
        // int.
        string subName = (string)objs[0];
        int sex = (int)objs[1];
        string address = (string)objs[2];
        string personInfo = (string)objs[3];
        int year = 0;
        // Text that is not a number leaves the value at 0.
        int.TryParse((string)objs[4], out year);
        int month = 0;
        int.TryParse((string)objs[5], out month);
        int day = 0;
        int.TryParse((string)objs[6], out day);
        long birthday = 0;
        // A year of 0 means no birthday, so 0 is sent. Otherwise the three parsed numbers build a
        // DateTime, which CommonUtil.GetTimeStamp converts.
        if (year != 0) {
            DateTime birth = new DateTime(year, month, day);
            birthday = CommonUtil.GetTimeStamp(birth);
        }
        int emotion = (int)objs[7];

        FriendsBlogMsg.OnModifyPersonCardReq(subName, sex, address, personInfo, birthday, emotion, (bool success) => {
            // Local data changes only after the server reports success; on failure nothing here is
            // updated.
            if (success) {
                var buserInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
                FriendsBlogPersonCardInfo cardInfo = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberPersonCardInfo();
                buserInfo.SetUserData(subName, (Gender)sex);
                cardInfo.SetInfo(address, personInfo, birthday, (EmotionState)emotion);

                var birthdayText = string.Empty;
                if (cardInfo.M_HasBirthDay)
                    birthdayText = cardInfo.M_Year + "-" + cardInfo.M_Month + "-" + cardInfo.M_Day;
                else
                    birthdayText = cardInfo.M_Year;

                acn.RefreshCardWidget(buserInfo.M_Uid, buserInfo.NickName, subName, buserInfo.M_Gender, cardInfo.M_Address, cardInfo.M_PersonInfo, birthdayText, cardInfo.M_MemberVip, cardInfo.M_ChargeVip, cardInfo.M_SGName, cardInfo.M_FamilyName, cardInfo.M_EmotionState, DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId());

                var homepagedata = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberHomePage();
                if(homepagedata != null)
                    acn.RefeshMarkUseWidget(DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId(), homepagedata.M_Mark1, homepagedata.M_Mark2);
                
                acn.RefreshObjState(true);
                // Sends the new sub-name, self-description and gender to the home page through
                // REFRESH_HOMEPAGE.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPERSONCARD_REFRESH_HOMEPAGE, new object[] { cardInfo.M_SubName, cardInfo.M_PersonInfo, buserInfo.M_Gender });
            }
        });
    }

    private void OnEditItemClick(params object[] objs) {
        // objs[0] is the picker kind as an int, and objs[1] is the chosen index.
        var editContent = (EditContent)(int)objs[0];
        int index = (int)objs[1];
        var data = DataShortcut.M_FriendsBlogHomePageData;
        switch (editContent) {
            case EditContent.Province:
                // SetCity runs with the chosen province index; the province label then shows that
                // province and the city label shows the currently selected city.
                data.SetCity(index);
                this.acn.RefreshProvince(data.GetProvince(index));
                this.acn.RefreshCity(data.GetCity());
                break;
            case EditContent.City:
                this.acn.RefreshCity(data.GetCity(index));
                break;
            case EditContent.Year:
                // SelectMonths runs first, then all three birthday labels are redrawn.
                data.SelectMonths();
                this.acn.RefreshYear(data.GetYear());
                this.acn.RefreshMonth(data.GetMonth());
                this.acn.RefreshDay(data.GetDay());
                break;
            case EditContent.Month:
                // SelectDays runs before the month and day labels are redrawn.
                data.SelectDays();
                this.acn.RefreshMonth(data.GetMonth());
                this.acn.RefreshDay(data.GetDay());
                break;
            case EditContent.Day:
                this.acn.RefreshDay(data.GetDay());
                break;
        }
        // Runs after every case, including unmatched values, to clear the active picker.
        this.acn.SetSelectEditContent(EditContent.None);
    }
}
