/*
 * Builds a MIME email from the subject, plain-text body, recipient lists and attached files, then
 * sends it with a MailKit SMTP client using the account settings held in COTSMTPAccountInfo.
 * SendMail checks the sender and recipient lists first, then adds each attachment as a base64 part
 * backed by an open file stream, sets a Message-ID under the sender's domain, connects in the mode
 * chosen by SSLConnectionType, authenticates, sends and disconnects. The server certificate is
 * judged by MySslCertificateValidationCallback, which EnableSslCertification can bypass. Its
 * finally block closes every attachment stream opened so far, whether the send succeeds or throws.
 */
using MailKit.Net.Smtp;
using MimeKit;
using MimeKit.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DRScannerAdministrationTool.SMTP
{
    /// <summary>
    /// SMTPアカウント情報を扱うクラス
    /// </summary> 
    public class COTSMTPAccountInfo
    {
        /// <summary>
        /// Host name passed unchanged to the SMTP client's Connect call for every connection type.
        /// </summary>
        public string SMPThost { get; set; } = "";
        /// <summary>
        /// Defaults to 587 and is used as given whatever SSLConnectionType is, so a mode that
        /// expects another port needs this set too.
        /// </summary>
        public int SMTPPort { get; set; } = 587;
        /// <summary>
        /// SMTPサーバへ認証時に使用する接続形式 0:SSL接続 1:TLS接続 2:STARTTLS接続 3:認証しない接続
        /// </summary>
        public int SSLConnectionType { get; set; }
        /// <summary>
        /// SMTPサーバへ認証時に使用するアカウント
        /// </summary>
        public string SMTPAccount { get; set; } = "";
        /// <summary>
        /// SMTPサーバへ認証時に使用するパスワード
        /// </summary>
        public string SMTPPassword { get; set; } = "";
        /// <summary>
        /// メールの送信先
        /// </summary>
        public string SMTPTo { get; set; } = "";
    }

    /// <summary>
    /// SMTPサーバ経由でメールを送信するクラス
    /// <remarks>
    /// .NETの場合はSmtpClientクラスのSendAsyncメソッドを使用するのが一般的×
    /// MailKitの場合は、MailKit.Net.Smtp.SmtpClientクラスのSendAsyncメソッドを使用するのが一般的
    /// </remarks>
    /// </summary>     
    public class COTSendMail
    {
        /// <summary>
        /// SMTPサーバへの接続を行うときのアカウント関連情報を取得、設定します。
        /// </summary>
        public COTSMTPAccountInfo AccountInfo { get; set; }

        /// <summary> メールの件名 </summary>
        public string Subject { get; set; } = "";
        /// <summary> メールの本文 </summary>
        public string MessageText { get; set; } = "";

        /// <summary> メールからの送信アドレス(Fromとして使用されるもの)
        /// <para> ※Microsoft365を使用する場合、SMTP接続時に認証で使用するユーザのアドレスであることが送信条件。設定しているAccountの情報と一致しなければならない。 </para></summary>  
        public MailboxAddress FromMailAddress { get; set; }

        /// <summary> メールの送信先となるMailboxAddress </summary>
        public List<MailboxAddress> ToMailAddressList { get; set; }

        /// <summary> メールの送信先(Ccへ入れるもの) </summary>
        public List<MailboxAddress> CcMailAddressList { get; set; }

        /// <summary> 添付するファイル
        /// <para> 各メールプロバイダによって２５M～３５M</para>
        /// </summary>
        public List<string> FileList { get; set; }

        /// <summary> メールの優先度 </summary>
        public MessagePriority MsgPriority { get; set; } = MessagePriority.Normal;

        /// <summary>
        /// ローカルに送信したメールの内容を保存するか。
        /// </summary>
        public bool ExportSentMessage { get; set; } = false;
        public string SentMail_SavePath { get; set; } = "";

        /// <summary> SSL証明書の検証を行う </summary>
        public bool EnableSslCertification { get; set; } = true;

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public COTSendMail()
        {
            // The constructor fills every list so SendMail's null checks pass by default;
            // ToMailAddressList still needs at least one entry or SendMail throws.
            AccountInfo = new COTSMTPAccountInfo();
            ToMailAddressList = new List<MailboxAddress>();
            CcMailAddressList = new List<MailboxAddress>();
            FileList = new List<string>();
        }

        /// <summary>
        /// SMTPサーバ経由でメールを送信する。
        /// </summary>
        public void SendMail()
        {
            // Declared outside the try block so the finally block can reach it and close the file
            // stream of each attachment added before any failure.
            List<MimePart> usedMimePartList = new List<MimePart>();

            try
            {
                //////////////////////////////////////////////////////////////////////////
                //MimeKit(MimeMessage) を使用してメッセージを作成する
                MimeMessage Message = new MimeMessage();
                //FromMailAddress は、SMTPサーバへの Connect 時に使用したアドレスを設定すること
                if (FromMailAddress == null)
                    throw new System.InvalidOperationException();

                // FromMailAddress is also read later for its domain, which becomes part of the
                // Message-ID.
                Message.From.Add(FromMailAddress);

                //宛先アドレスのチェック
                if (ToMailAddressList == null)
                    throw new System.InvalidOperationException();
                // A non-null but empty To list is rejected with the same InvalidOperationException
                // as a null list.
                if (ToMailAddressList.Count == 0)
                    throw new System.InvalidOperationException();
                foreach (MailboxAddress To in ToMailAddressList)
                {
                    Message.To.Add(To);
                }

                // The Cc list must not be null, but an empty list is allowed and adds no Cc
                // header.
                if (CcMailAddressList == null)
                    throw new System.InvalidOperationException();
                if (CcMailAddressList.Count > 0)
                {
                    foreach (MailboxAddress Cc in CcMailAddressList)
                    {
                        Message.Cc.Add(Cc);
                    }
                }

                //Subject　件名
                Message.Subject = Subject;

                //Body 本文
                var mixedbody = new Multipart("mixed");

                //本文
                TextPart MessageBody = new TextPart(MimeKit.Text.TextFormat.Plain);
                MessageBody.Text = MessageText;
                // The text part goes in first, so it always precedes the attachments inside the
                // multipart/mixed body.
                mixedbody.Add(MessageBody);

                //添付ファイル
                foreach (string path in FileList)
                {
                    //Content-Type: image/jpeg; name="xxxx.jpg"; Content-Disposition: attachment; filename*=UTF-8''xxxx.jpg;
                    MimePart mimeTemp = new MimePart(COTSendMailUtility.GetMIMEType(Path.GetExtension(path)))
                    {
                        // The file is opened here and stays open until the finally block; a
                        // missing path throws at this point, and only the parts already added to
                        // usedMimePartList get closed.
                        Content = new MimeContent(File.OpenRead(path), ContentEncoding.Default),
                        ContentDisposition = new ContentDisposition
                        {

                        },
                        ContentTransferEncoding = ContentEncoding.Base64,
                        FileName = Path.GetFileName(path),
                    };

                    // Each attachment is added both to the message body and to the cleanup list,
                    // so every opened stream is closed later.
                    mixedbody.Add(mimeTemp);
                    usedMimePartList.Add(mimeTemp);
                }

                //Message-IDは、[Message-ID: <hoge@sub.domain.com>] の形式とすること。ただし、hogeは使用しているメールクライアントの情報に差し替えること
                var fromMailaddress = new System.Net.Mail.MailAddress(FromMailAddress.Address);
                string domain = fromMailaddress.Host;
                string clientInfostring = "cot5." + domain;

                // MimeUtils generates a unique local part and uses cot5.<sender domain> after the
                // @, so the Message-ID follows the sender's domain.
                Message.MessageId = MimeUtils.GenerateMessageId(clientInfostring);

                //MimeMessageにMIMEを格納する
                Message.Body = mixedbody;
                //メールの優先度
                Message.Priority = MsgPriority;

                // The using block disposes the client even when Connect, Authenticate or Send
                // throws.
                using (var client = new MailKit.Net.Smtp.SmtpClient())
                {
                    try
                    {
                        //SSL証明書の検証方法を設定する
                        client.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MySslCertificateValidationCallback);

                        // The account string is parsed and checked before connecting; its bare
                        // address, without any display name, is the login name for the
                        // authenticated modes.
                        MailboxAddress AccountUser = COTSendMailUtility.CreateAddressObjwithCheck(AccountInfo.SMTPAccount);

                        // 0 maps to SecureSocketOptions.Auto, 1 to SslOnConnect, 2 to StartTls and
                        // 3 to None; only 0 to 2 call Authenticate.
                        switch (AccountInfo.SSLConnectionType)
                        {
                            // Auto lets MailKit pick between implicit TLS and STARTTLS based on
                            // the port.
                            case 0:
                                //SSL接続
                                client.Connect(AccountInfo.SMPThost, AccountInfo.SMTPPort, MailKit.Security.SecureSocketOptions.Auto);
                                client.Authenticate(AccountUser.Address, AccountInfo.SMTPPassword);
                                break;
                            // SslOnConnect starts TLS as soon as the socket opens, before any SMTP
                            // command is sent.
                            case 1:
                                //TLS接続
                                client.Connect(AccountInfo.SMPThost, AccountInfo.SMTPPort, MailKit.Security.SecureSocketOptions.SslOnConnect);
                                client.Authenticate(AccountUser.Address, AccountInfo.SMTPPassword);
                                break;
                            // StartTls connects in plain text and then requires the server to
                            // upgrade the session with STARTTLS.
                            case 2:
                                //STARTTLS接続
                                client.Connect(AccountInfo.SMPThost, AccountInfo.SMTPPort, MailKit.Security.SecureSocketOptions.StartTls);
                                client.Authenticate(AccountUser.Address, AccountInfo.SMTPPassword);
                                break;
                            // No encryption and no login: the message is sent right after
                            // connecting, using only the host and port.
                            case 3:
                                //認証しない接続
                                client.Connect(AccountInfo.SMPThost, AccountInfo.SMTPPort, MailKit.Security.SecureSocketOptions.None);
                                break;
                            // Any other value makes no Connect or Authenticate call before Send.
                            default:
                                break;
                        }

                        //接続した情報の送信
                        client.Send(Message);

                        //切断
                        client.Disconnect(true);
                    }
                    catch (SmtpCommandException ex)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }

                }
            }
            catch (System.InvalidOperationException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                //メールの送信を行っているファイルの片付け
                foreach (MimePart item in usedMimePartList)
                {
                    //using文でFileStreemを使用しないミスを行う可能性を減らす。
                    item.Content.Stream.Dispose();
                }//end of for
            }
        }

        /// <summary>
        /// SSL証明書をチェックすする
        /// </summary>
        /// <param name="sender">Senderは、 WebRequest。</param>
        /// <param name="certificate">保護されたプロトコルを使用するサーバの認証に使用するX.509公開鍵証明書。</param>
        /// <param name="chain">証明書の信頼チェーンを表すX509Chainオブジェクト。</param>
        /// <param name="sslPolicyErrors">証明書の検証で検出された障害を表すSslPolicyErrors列挙値のビットフィールドの組み合わせ。</param>
        /// <returns>セキュリティー保護された通信のために、指定された証明書が受け入れられている場合はtrue。それ以外の場合はfalse。</returns>
        private bool MySslCertificateValidationCallback(
        object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // With validation turned off, every certificate is accepted before sslPolicyErrors is
            // even looked at.
            if (EnableSslCertification == false)
            {
                Program.WriteLogDebug("MySslCertificateValidationCallback(AppConfig.SslCertificateValidation false) out");
                return true; //証明書による確認を行わない設定の場合
            }

            // A certificate with no policy errors is accepted; every later branch returns false.
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                Program.WriteLogDebug("MySslCertificateValidationCallback(SslPolicyErrors.None) out");
                return true;
            }

            // The sender is cast to a string and used only as the server name in the log messages
            // below.
            string mailserver = (string)sender;
            // SSL証明書が存在していない場合。
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
            {
                // A server that presented no certificate is rejected.
                Program.WriteLogDebug($"SSL証明書は{mailserver}では利用できませんでした");
                Program.WriteLogDebug("MySslCertificateValidationCallback(false1) out");
                return false;
            }
            // SSL証明書の一般名がサーバと一致しない場合。
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
            {
                // The name shown in the log is the certificate's simple name when it is an
                // X509Certificate2, and its full Subject string otherwise.
                var certificate2 = certificate as X509Certificate2;
                string commonName = certificate2?.GetNameInfo(X509NameType.SimpleName, false) ?? certificate.Subject;

                Program.WriteLogDebug($"SSL証明書の一般名は{mailserver}と一致しませんでした。CN = {commonName}です");
                Program.WriteLogDebug("MySslCertificateValidationCallback(false2) out");
                return false;
            }

            // SSL証明書はサーバの実体に対して署名されているが、root機関によってチェーンが信頼されていない場合
            foreach (var status in chain.ChainElements)
            {
                if (status.ChainElementStatus.Length > 0)
                {
                    foreach (var elementStatus in status.ChainElementStatus)
                    {

                    }//end of for
                }
            }

            // Any remaining error, such as an untrusted or broken chain, ends here and rejects the
            // certificate.
            Program.WriteLogDebug("MySslCertificateValidationCallback(false3) out");
            return false;
        }
    }//end of class  

    /// <summary>
    /// Stateless helpers for parsing addresses, mapping file extensions to MIME types and making
    /// file names usable.
    /// </summary>
    public static class COTSendMailUtility
    {
        /// <summary>
        /// アドレスの生成、チェック
        /// </summary>
        /// <param name="Address"></param>
        /// <returns></returns>
        public static MailboxAddress CreateAddressObjwithCheck(string Address)
        {
            // The bare address taken from the parse is what the next two checks test.
            MailboxAddress AccountUser = MailboxAddress.Parse(Address);

            // An empty address fails with DirectoryNotFoundException, and an address with an
            // unexpected format fails with FormatException, so callers can tell the two cases
            // apart by exception type.
            if (AccountUser.Address.Length == 0)
            {
                throw new System.IO.DirectoryNotFoundException();
            }//End of IF

            if (IsValidMailAddress(AccountUser.Address) == false)
            {
                throw new System.FormatException();
            }//end of if

            return AccountUser;
        }

        /// <summary>
        /// メールアドレスが有効かを判定する
        /// </summary>
        /// <param name="address">アドレス形式を満たしているか判定対象の文字列</param>
        /// <returns>アドレス形式を満たしている場合はtrue</returns>
        public static bool IsValidMailAddress(string address)
        {
            // Null and empty input return false without trying to parse.
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            try
            {
                //MailAddressの生成できなければメール形式ではない
                var mailAddress = new MailAddress(address);
                return mailAddress.Address == address;
            }
            catch (FormatException)
            {
                // Only FormatException is caught here; any other exception from the parse reaches
                // the caller.
                return false;
            }

        }//end of method

        /// <summary>
        /// 添付ファイルのMIMEを設定する
        /// </summary>
        /// <param name="Extention"></param>
        /// <returns></returns>
        public static string GetMIMEType(string Extention)
        {
            // Unknown or empty extensions fall back to application/octet-stream, for example a
            // path with no extension, where GetExtension returns "".
            string strTemp = "application/octet-stream";
            // Every comparison ignores case and expects the leading dot, so ".PDF" maps to
            // application/pdf but "pdf" does not.
            if (string.Compare(Extention, ".pdf", true) == 0)
            {
                strTemp = "application/pdf";
            }
            else if (string.Compare(Extention, ".jpg", true) == 0 || string.Compare(Extention, ".jpeg", true) == 0)
            {
                strTemp = "image/jpeg";
            }
            else if (string.Compare(Extention, ".tif", true) == 0 || string.Compare(Extention, ".tiff", true) == 0)
            {
                strTemp = "image/tiff";
            }
            else if (string.Compare(Extention, ".png", true) == 0)
            {
                strTemp = "image/png";
            }
            else if (string.Compare(Extention, ".bmp", true) == 0)
            {
                strTemp = "image/bmp";
            }
            else if (string.Compare(Extention, ".docx", true) == 0)
            {
                strTemp = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            }
            else if (string.Compare(Extention, ".xlsx", true) == 0)
            {
                strTemp = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            }
            else if (string.Compare(Extention, ".pptx", true) == 0)
            {
                strTemp = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
            }
            else if (string.Compare(Extention, ".zip", true) == 0)
            {
                strTemp = "application/zip";
            }
            else if (string.Compare(Extention, ".csv", true) == 0)
            {
                strTemp = "text/csv";
            }
            else if (string.Compare(Extention, ".json", true) == 0)
            {
                strTemp = "application/json";
            }
            else if (string.Compare(Extention, ".xml", true) == 0)
            {
                strTemp = "text/xml";
            }

            return strTemp;

        }

        /// <summary>
        /// ファイル名やパスに使われる不正な文字を変換する
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ValidFileName(string s)
        {
            string s2 = s;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                // Each character that is invalid on the current platform becomes an underscore; on
                // Windows, "a:b?.txt" becomes "a_b_.txt".
                s2 = s2.Replace(c, '_');
            }

            return s2;
        }

    }//end of class
}//end of namespace
