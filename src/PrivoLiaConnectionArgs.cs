/*
 * Carries the outcome that Communation reports through its event: a result code, which the shown
 * code sets to 0 on success and 1 on failure, and a message. The message is the service error, an
 * exception message or ResultCode:OK.
 */
using System;

namespace QualeDex
{
    public class PrivoLiaConnectionArgs : EventArgs
    {
       
       private  int _RetCode;
       private  string _ErrorDesctription;
       
       
       public PrivoLiaConnectionArgs(int RetCode, string ErrorDesctription)
       {
           _RetCode = RetCode;
           _ErrorDesctription = ErrorDesctription;
       }
       /// <summary>
       /// გამოგვიძახებს RetCode ერთდროულად ენიჭება შემდეგ მნიშვნელობებს.
       /// 0-Ok
       /// 1- Error
       /// </summary>
       public int RetCode
       {
           // Both properties are settable, and every handler receives the same object, so a change
           // made by one handler is visible to later ones.
           set
           {
               _RetCode = value;
           }
           get
           {
               return _RetCode;
           }
       }
       public string ErrorDesctription
       {
           set
           {
               _ErrorDesctription = value;
           }
           get
           {
               return _ErrorDesctription;
           }
       }
    }
}
