/*
 * Collects mail messages in the order SetMail receives them; GetMails returns the stored list
 * itself, not a copy.
 */
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 邮件数据
/// </summary>
class MailData
{
    //邮箱
    private List<CMD_Mail_Message> mailList = new List<CMD_Mail_Message>();

    public void SetMail(CMD_Mail_Message mail)
    {
        mailList.Add(mail);
    }

    public List<CMD_Mail_Message> GetMails()
    {
        return mailList;
    }
}
