/*
 * Sends user feedback and error reports by email over SMTP with SSL on port 587. Submit builds the
 * message on the calling thread and sends it on a worker thread. If sending throws, the comment is
 * stored through Checker.RegisterComment with the current student's username and OnSubmited says
 * so; otherwise OnSubmited reports success. SubmitException sends exception details synchronously
 * and drops any send failure.
 */
using System;
using System.Net.Mail;
using System.Threading.Tasks;
using CareTaker;
using T3Models;

namespace T3ViewModels
{
    public class SuggestViewModel : VMBase
    {
        private string email;
        private string comment;
        private string subject;

        /// <summary>
        /// Raised on the worker thread started by Submit, with a message for the user.
        /// </summary>
        public event Action<string> OnSubmited;

        /// <summary>
        /// These plain properties raise no change notification, and Submit reads their backing
        /// fields.
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }


        public DelegateCommand<object> SubmitCommentCommand { get; set; }

        public SuggestViewModel()
        {
            SubmitCommentCommand = new DelegateCommand<object>(Submit, x=>true);
        }

        private void Submit()
        {
            // The subject is appended directly to the fixed prefix, and the body is the sender's
            // email, a newline, then the comment.
            MailMessage mail = new MailMessage("feedback.sender@mail.example", "developer@mail.example",
                "T3 Typing Tutor" + subject, email + "\n" + comment);
            SmtpClient client = new SmtpClient("smtp.gmail.com");
            client.Port = 587;
            client.Credentials = new System.Net.NetworkCredential("feedback.sender", "<SMTP_PASSWORD>");
            client.EnableSsl = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    client.Send(mail);
                }
                catch (Exception)
                {
                    Checker.RegisterComment(email, subject, comment, Student.CurrentStudent.Username);
                    if (OnSubmited != null)
                    {
                        OnSubmited("The mail was not successfully submited. We have stored it and, we will keep on trying");
                    }
                    return;
                }
                if (OnSubmited != null)
                {
                    OnSubmited("The mail was successfully submited.\nThanks for your comments or suggestions.");
                }
            });
        }

        public static void SubmitException(Exception e) 
        {
            // The body puts the exception's message, stack trace and inner exception on separate
            // lines.
            MailMessage mail = new MailMessage("feedback.sender@mail.example", "developer@mail.example",
                "T3 Typing Tutor Exception ", "Message = "+e.Message+"\ntrace = "+e.StackTrace+
                "\ninner exception = "+e.InnerException);
            SmtpClient client = new SmtpClient("smtp.gmail.com");
            client.Port = 587;
            client.Credentials = new System.Net.NetworkCredential("feedback.sender", "<SMTP_PASSWORD>");
            client.EnableSsl = true;
            // Any exception from Send is caught and discarded, so a failed report does not reach
            // the caller.
            try
            {
                client.Send(mail);
            }
            catch (Exception)
            {
            }
        }
    }
}
