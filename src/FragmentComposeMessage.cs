/*
 * Builds the socket requests and decodes the replies for fragment compose, all under message 24100
 * with a sub-op number and one int. Replies start with a result code. On 0, the payload is read
 * into FragmentComposeData or the bag and an event tells the controller to redraw; any other code
 * shows an error prompt instead.
 */
using UnityEngine;
using System;

public class FragmentComposeMessage  {

    public FragmentComposeMessage() { }

    /// <summary>
    /// open fragment
    /// </summary>
    public static void OnChipOpReq(FragmentComposeType typeOfFreshOrCheck)
    {
        // Sub-op 1 carries the compose type as an int, which the controller uses for both Check
        // and Refresh.
        ClientSocket.instance.SendMessage(24100, 1, (int)typeOfFreshOrCheck);
    }

    /// <summary>
    /// convert fragment into chip
    /// </summary>
    public static void OnChipConvertReq()
    {
        // Sub-op 3 carries the product stored by SetSelectProductId, so a slot must be selected
        // first.
        ClientSocket.instance.SendMessage(24100, 3, DataShortcut.M_FragmentComposeData.M_SelectedProductID);
    }

    /// <summary>
    ///receive refresh ack
    /// </summary>
    /// <param name="message"></param>
    public static void OnChipRefreshAck(Message message)
    {
        FragmentComposeData fcData = DataShortcut.M_FragmentComposeData;
        message.Clear();

        int code=0;
        message.Pop(ref code);


        if (code == 0)
        {
           
            // Slots are rebuilt before the loop below indexes them.
            fcData.InitFragmentProducts();

            // Read order must match the reply layout: a free-count byte, a cost byte, a slot-count
            // byte, one int product and byte flag per filled slot, then int seconds, int vouchers
            // and int diamonds.
            Byte remainfree=0;
            message.Pop(ref remainfree);
            fcData.SetReaminFreeCount(remainfree);
            Byte cost=0;
            message.Pop(ref cost);
            fcData.SetCostMoney(cost);

            Byte count = 0;
            message.Pop(ref count);
            fcData.SetPidCount(count);

            // Always three passes: with count 2, slots 0 and 1 are read and slot 2 is reset; pairs
            // beyond three are not read.
            for (int i = 0; i < 3; i++)
            {
                if (i < count)
                {
                    int productId = 0;
                    Byte isConverted =0;
                    message.Pop(ref productId).Pop(ref isConverted);
                    fcData.SetFragmentComposeDetail(i, productId, isConverted);                            
                }
                else
                {
                    fcData.ResetFragmentComposeDetail(i);
                }
            }
            int sysTime = 0;
            message.Pop(ref sysTime);
            fcData.SetSysRefleshTime(sysTime);

            int voucherNum = 0;
            message.Pop(ref voucherNum);
            fcData.SetVoucherCount(voucherNum);
            int diamond = 0;
            message.Pop(ref diamond);
            DataShortcut.GetMyDatail().SetDiamondCash(diamond);
            // Raised only after every field is stored, since Refresh reads them all.
            GameEventControl.instance.TriggerEvent(GameEvent.FRAGMENTCOMPOSE_REFRESH);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(code), -250);
        }
    }

    /// <summary>
    /// receive convert ack
    /// </summary>
    /// <param name="message"></param>
    public static void OnChipConvertAck(Message message)
    {
        Singleton<LogManager>.instance.DebugLogError("receive convert");
        FragmentComposeData fcData = DataShortcut.M_FragmentComposeData;
        message.Clear();
        int code =0;
        message.Pop(ref code);
        if (code == 0)
        {
            int itemcode = 0;
            message.Pop(ref itemcode);
            
            // Read as short and then widened, because the handler unboxes objs[1] as int, which
            // would throw for a boxed short.
            short times1 = 0;
            message.Pop(ref times1);
            int times = Convert.ToInt32(times1);
            GameEventControl.instance.TriggerEvent(GameEvent.FRAGMENTCOMPOSE_CONVERT,itemcode,times);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(code), -250);
        }
    }
}
