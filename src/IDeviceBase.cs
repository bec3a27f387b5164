/*
 * Declares the members a device object exposes: registration state with Register and Unregister, a
 * database update, editable identity and community strings, and child devices kept in a
 * DotNetMagic NodeCollection, with ShowNode and HideNode.
 */
namespace FenroLia
{
    using System.Windows.Forms;


    using Crownwood.DotNetMagic.Docking;
    using Crownwood.DotNetMagic.Common;

    using Crownwood.DotNetMagic.Controls;


    public interface IDeviceBase
    {
        string NetAddress { get; }
        bool IsRegister { get; }

        bool Register();
        bool Unregister();
        bool UpdateDatabase();

        CDatabaseEngine.NetTypes NetType { get; }

        HFCTypes HFCType { get; set; }

        int UserGroupID { get; set; }
        string HeadAddress { get; set; }
        string Name { get; set; }
        string ID { get; set; }
        string MD { get; set; }
        string SN { get; set; }
        string ROCommunity { get; set; }
        string RWCommunity { get; set; }

        /// <summary>
        /// No setter is declared here; AddSubDev accepts the concrete CDeviceBase type, not this
        /// interface.
        /// </summary>
        Crownwood.DotNetMagic.Controls.NodeCollection SubDevs { get; }

        void AddSubDev( CDeviceBase subdev );

        void ShowNode();
        void HideNode();
    }
}
