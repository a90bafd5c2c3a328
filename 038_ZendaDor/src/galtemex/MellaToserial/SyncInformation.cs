using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class SyncInformation {
        
        private System.DateTime productGroupField;
        
        private System.DateTime productVahedField;
        
        private System.DateTime depotField;
        
        private System.DateTime customerGroupField;
        
        private System.DateTime customerTitleField;
        
        private System.DateTime settingField;
        
        private System.DateTime userField;
        
        private System.DateTime fileInfoField;
        
        private System.DateTime deliveryField;
        
        private System.DateTime newsField;
        
        private System.DateTime hyperLinkField;
        
        private System.DateTime contactUsField;
        
        private System.DateTime orderField;
        
        private System.DateTime receptionField;
        
        private System.DateTime pardakhtField;
        
        private System.DateTime visitField;
        
        private bool resetProductGroupField;
        
        private bool resetCustomersGroupField;
        
        private System.DateTime productField;
        
        private System.DateTime customerField;
        
        private System.DateTime hesabTreeField;
        
        private bool cusGroupResetField;
        
        private bool prdGroupResetField;
        
        private bool customerResetField;
        
        private bool productResetField;
        
        private bool prdVahedResetField;
        
        private bool depotResetField;
        
        private bool cusTitleResetField;
        
        private bool hesabTreeResetField;
        
        private bool ticketResetField;
        
        private bool ticketDetResetField;
        
        private bool ticketPartResetField;
        
        private bool ticketStatusResetField;
        
        private bool descResetField;
        
        private bool visitResetField;
        
        private bool order_isSyncingField;
        
        private System.DateTime order_SyncingField;
        
        private bool pardakht_isSyncingField;
        
        private System.DateTime pardakht_SyncingField;
        
        private bool customer_isSyncingField;
        
        private System.DateTime customer_SyncingField;
        
        private bool product_isSyncingField;
        
        private System.DateTime product_SyncingField;
        
        private bool reception_isSyncingField;
        
        private System.DateTime reception_SyncingField;
        
        private System.DateTime setting_SyncingField;
        
        private System.DateTime user_SyncingField;
        
        private System.DateTime hesabTree_SyncingField;
        
        private System.DateTime customerGroup_SyncingField;
        
        private System.DateTime customerTitle_SyncingField;
        
        private System.DateTime visit_SyncingField;
        
        private System.DateTime productVahed_SyncingField;
        
        private System.DateTime productGroup_SyncingField;
        
        private System.DateTime depot_SyncingField;
        
        private System.DateTime ticket_SyncingField;
        
        private System.DateTime ticketDet_SyncingField;
        
        private System.DateTime ticketPart_SyncingField;
        
        private System.DateTime ticketStatus_SyncingField;
        
        private System.DateTime desc_SyncingField;
        
        public System.DateTime ProductGroup {
            get {
                return this.productGroupField;
            }
            set {
                this.productGroupField = value;
            }
        }
        
        public System.DateTime ProductVahed {
            get {
                return this.productVahedField;
            }
            set {
                this.productVahedField = value;
            }
        }
        
        public System.DateTime Depot {
            get {
                return this.depotField;
            }
            set {
                this.depotField = value;
            }
        }
        
        public System.DateTime CustomerGroup {
            get {
                return this.customerGroupField;
            }
            set {
                this.customerGroupField = value;
            }
        }
        
        public System.DateTime CustomerTitle {
            get {
                return this.customerTitleField;
            }
            set {
                this.customerTitleField = value;
            }
        }
        
        public System.DateTime Setting {
            get {
                return this.settingField;
            }
            set {
                this.settingField = value;
            }
        }
        
        public System.DateTime User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        public System.DateTime FileInfo {
            get {
                return this.fileInfoField;
            }
            set {
                this.fileInfoField = value;
            }
        }
        
        public System.DateTime Delivery {
            get {
                return this.deliveryField;
            }
            set {
                this.deliveryField = value;
            }
        }
        
        public System.DateTime News {
            get {
                return this.newsField;
            }
            set {
                this.newsField = value;
            }
        }
        
        public System.DateTime HyperLink {
            get {
                return this.hyperLinkField;
            }
            set {
                this.hyperLinkField = value;
            }
        }
        
        public System.DateTime ContactUs {
            get {
                return this.contactUsField;
            }
            set {
                this.contactUsField = value;
            }
        }
        
        public System.DateTime Order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
        
        public System.DateTime Reception {
            get {
                return this.receptionField;
            }
            set {
                this.receptionField = value;
            }
        }
        
        public System.DateTime Pardakht {
            get {
                return this.pardakhtField;
            }
            set {
                this.pardakhtField = value;
            }
        }
        
        public System.DateTime Visit {
            get {
                return this.visitField;
            }
            set {
                this.visitField = value;
            }
        }
        
        public bool ResetProductGroup {
            get {
                return this.resetProductGroupField;
            }
            set {
                this.resetProductGroupField = value;
            }
        }
        
        public bool ResetCustomersGroup {
            get {
                return this.resetCustomersGroupField;
            }
            set {
                this.resetCustomersGroupField = value;
            }
        }
        
        public System.DateTime Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        public System.DateTime Customer {
            get {
                return this.customerField;
            }
            set {
                this.customerField = value;
            }
        }
        
        public System.DateTime HesabTree {
            get {
                return this.hesabTreeField;
            }
            set {
                this.hesabTreeField = value;
            }
        }
        
        public bool CusGroupReset {
            get {
                return this.cusGroupResetField;
            }
            set {
                this.cusGroupResetField = value;
            }
        }
        
        public bool PrdGroupReset {
            get {
                return this.prdGroupResetField;
            }
            set {
                this.prdGroupResetField = value;
            }
        }
        
        public bool CustomerReset {
            get {
                return this.customerResetField;
            }
            set {
                this.customerResetField = value;
            }
        }
        
        public bool ProductReset {
            get {
                return this.productResetField;
            }
            set {
                this.productResetField = value;
            }
        }
        
        public bool PrdVahedReset {
            get {
                return this.prdVahedResetField;
            }
            set {
                this.prdVahedResetField = value;
            }
        }
        
        public bool DepotReset {
            get {
                return this.depotResetField;
            }
            set {
                this.depotResetField = value;
            }
        }
        
        public bool CusTitleReset {
            get {
                return this.cusTitleResetField;
            }
            set {
                this.cusTitleResetField = value;
            }
        }
        
        public bool HesabTreeReset {
            get {
                return this.hesabTreeResetField;
            }
            set {
                this.hesabTreeResetField = value;
            }
        }
        
        public bool TicketReset {
            get {
                return this.ticketResetField;
            }
            set {
                this.ticketResetField = value;
            }
        }
        
        public bool TicketDetReset {
            get {
                return this.ticketDetResetField;
            }
            set {
                this.ticketDetResetField = value;
            }
        }
        
        public bool TicketPartReset {
            get {
                return this.ticketPartResetField;
            }
            set {
                this.ticketPartResetField = value;
            }
        }
        
        public bool TicketStatusReset {
            get {
                return this.ticketStatusResetField;
            }
            set {
                this.ticketStatusResetField = value;
            }
        }
        
        public bool DescReset {
            get {
                return this.descResetField;
            }
            set {
                this.descResetField = value;
            }
        }
        
        public bool VisitReset {
            get {
                return this.visitResetField;
            }
            set {
                this.visitResetField = value;
            }
        }
        
        public bool Order_isSyncing {
            get {
                return this.order_isSyncingField;
            }
            set {
                this.order_isSyncingField = value;
            }
        }
        
        public System.DateTime Order_Syncing {
            get {
                return this.order_SyncingField;
            }
            set {
                this.order_SyncingField = value;
            }
        }
        
        public bool Pardakht_isSyncing {
            get {
                return this.pardakht_isSyncingField;
            }
            set {
                this.pardakht_isSyncingField = value;
            }
        }
        
        public System.DateTime Pardakht_Syncing {
            get {
                return this.pardakht_SyncingField;
            }
            set {
                this.pardakht_SyncingField = value;
            }
        }
        
        public bool Customer_isSyncing {
            get {
                return this.customer_isSyncingField;
            }
            set {
                this.customer_isSyncingField = value;
            }
        }
        
        public System.DateTime Customer_Syncing {
            get {
                return this.customer_SyncingField;
            }
            set {
                this.customer_SyncingField = value;
            }
        }
        
        public bool Product_isSyncing {
            get {
                return this.product_isSyncingField;
            }
            set {
                this.product_isSyncingField = value;
            }
        }
        
        public System.DateTime Product_Syncing {
            get {
                return this.product_SyncingField;
            }
            set {
                this.product_SyncingField = value;
            }
        }
        
        public bool Reception_isSyncing {
            get {
                return this.reception_isSyncingField;
            }
            set {
                this.reception_isSyncingField = value;
            }
        }
        
        public System.DateTime Reception_Syncing {
            get {
                return this.reception_SyncingField;
            }
            set {
                this.reception_SyncingField = value;
            }
        }
        
        public System.DateTime Setting_Syncing {
            get {
                return this.setting_SyncingField;
            }
            set {
                this.setting_SyncingField = value;
            }
        }
        
        public System.DateTime User_Syncing {
            get {
                return this.user_SyncingField;
            }
            set {
                this.user_SyncingField = value;
            }
        }
        
        public System.DateTime HesabTree_Syncing {
            get {
                return this.hesabTree_SyncingField;
            }
            set {
                this.hesabTree_SyncingField = value;
            }
        }
        
        public System.DateTime CustomerGroup_Syncing {
            get {
                return this.customerGroup_SyncingField;
            }
            set {
                this.customerGroup_SyncingField = value;
            }
        }
        
        public System.DateTime CustomerTitle_Syncing {
            get {
                return this.customerTitle_SyncingField;
            }
            set {
                this.customerTitle_SyncingField = value;
            }
        }
        
        public System.DateTime Visit_Syncing {
            get {
                return this.visit_SyncingField;
            }
            set {
                this.visit_SyncingField = value;
            }
        }
        
        public System.DateTime ProductVahed_Syncing {
            get {
                return this.productVahed_SyncingField;
            }
            set {
                this.productVahed_SyncingField = value;
            }
        }
        
        public System.DateTime ProductGroup_Syncing {
            get {
                return this.productGroup_SyncingField;
            }
            set {
                this.productGroup_SyncingField = value;
            }
        }
        
        public System.DateTime Depot_Syncing {
            get {
                return this.depot_SyncingField;
            }
            set {
                this.depot_SyncingField = value;
            }
        }
        
        public System.DateTime Ticket_Syncing {
            get {
                return this.ticket_SyncingField;
            }
            set {
                this.ticket_SyncingField = value;
            }
        }
        
        public System.DateTime TicketDet_Syncing {
            get {
                return this.ticketDet_SyncingField;
            }
            set {
                this.ticketDet_SyncingField = value;
            }
        }
        
        public System.DateTime TicketPart_Syncing {
            get {
                return this.ticketPart_SyncingField;
            }
            set {
                this.ticketPart_SyncingField = value;
            }
        }
        
        public System.DateTime TicketStatus_Syncing {
            get {
                return this.ticketStatus_SyncingField;
            }
            set {
                this.ticketStatus_SyncingField = value;
            }
        }
        
        public System.DateTime Desc_Syncing {
            get {
                return this.desc_SyncingField;
            }
            set {
                this.desc_SyncingField = value;
            }
        }
    }
}
