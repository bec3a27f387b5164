/*
 * Declares online tracking: a test-mode flag, a settable count, a get-only IsOnline, and SetOnline
 * taking the new state.
 */
namespace FenroLia
{
    using System.Windows.Forms;

    public interface IOnlineTest
    {
        bool InTestMode
        {        
            get;
            set;
        }
      
        int OnlineCount 
        {
            get;
            set;
        }

        bool IsOnline
        {
            get;
        }

        void SetOnline(bool isonline);

    }
}
