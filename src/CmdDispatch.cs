/*
 * Routes each received packet by its main command ID to the static handler for that protocol area,
 * such as kernel, logon, bank, server list, game-room or game-frame. The handlers then branch on
 * wSubCmdID themselves, so this class only picks the area and passes the unparsed bytes along.
 */
using System;
using UnityEngine;

class CmdDispatch : DFDispatch
{
    public CmdDispatch() :
        base()
    {
    }

    public void Dispatch(CmdCommand cmdCommand, byte[] data)
    {
        // The CMD_MDM members are cast to UInt16 so the case labels compare against the 16-bit
        // wMainCmdID.
        switch (cmdCommand.wMainCmdID)
        {
            // Kernel traffic goes to CmdFrame, whose handler answers socket detection probes.
            case (UInt16) CMD_MDM.KERNEL:
                CmdFrame.MDM_KN_COMMAND_Handler(cmdCommand, data);
                break;
            case (UInt16) CMD_MDM.LOGON:
                CmdPlatform.OnMainLogon(cmdCommand, data);
                break;
            case (UInt16) CMD_MDM.LOWPRO:
                CmdPlatform.OnMainLowPro(cmdCommand, data);
                break;
            case (UInt16) CMD_MDM.BANK:
                CmdPlatform.OnMainBank(cmdCommand, data);
                break;
            case (UInt16) CMD_MDM.SERVER_LIST:
                CmdPlatform.OnMainServerList(cmdCommand, data);
                break;
            case (UInt16) CMD_MDM.SYSTEM:
                CmdPlatform.OnMainSystem(cmdCommand, data);
                break;
            case (UInt16) CMD_MDM.USER:
                CmdPlatform.OnMainUser(cmdCommand, data);
                break;
            case (UInt16) CMD_MDM.CHECKUPDATE:
                CmdPlatform.OnCheckUpdate(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GR_LOGON:
                CmdGame.MDM_GR_LOGON_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GR_USER:
                CmdGame.MDM_GR_USER_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GR_INFO:
                CmdGame.MDM_GR_INFO_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GR_STATUS:
                CmdGame.MDM_GR_STATUS_Handler(cmdCommand, data);
                break;
            // GR_MANAGE packets are accepted and dropped without reaching any handler.
            case (UInt16)CMD_MDM.GR_MANAGE:
                break;
            case (UInt16)CMD_MDM.GR_SYSTEM:
                CmdGame.MDM_GR_SYSTEM_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GR_HONGBAO:
                CmdGame.MDM_GR_SERVER_INFO_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GR_MATCH:
                CmdGame.MDM_GR_MATCH_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GR_MATCH_T:
                CmdGame.MDM_GR_MATCH_T_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GF_PRESENT:
                CmdFrame.MDM_GF_PRESENT_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GP_PROP:
                CmdFrame.MDM_GP_PROP_Handler(cmdCommand, data);
                break;
            // The frame and game areas both go to CmdFrame, which turns most of their sub-commands
            // into named MessageEvent events.
            case (UInt16)CMD_MDM.GF_FRAME:
                CmdFrame.MDM_GF_FRAME_Handler(cmdCommand, data);
                break;
            case (UInt16)CMD_MDM.GF_GAME:
                CmdFrame.MDM_GF_GAME_Handler(cmdCommand, data);
                break;
            // Unknown main IDs are ignored silently, with no error and no log entry.
            default:
                break;
        }
    }
}
