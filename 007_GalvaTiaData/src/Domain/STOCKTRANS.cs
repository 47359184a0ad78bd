namespace GalvaTia.Data.Domain
{
    /// <summary>
    /// Stock document line. Quantities and amounts are kept separately for each side.
    /// </summary>
    public class STOCKTRANS
    {
        /// <summary>
        /// STOCKID here is the line index, and ledger rows point back to it through their own
        /// STOCKID.
        /// </summary>
        public int STOCKID;             //Index της γραμμής 
        public int ACTID;               // Index του λογαριασμού
        public int TRANSTYPE;           //Type του documents
        public int ITEMNO;              // Item code
        public int EMPLOYEEID;			    // Index του εργαζόμενου

        public int ROOT;				        // 0 : Τιμολόγιο - 1 : Ταμείο - 2 : Τράπεζα
        public int ROOTID;				      // StockId ή CashId ή BankId
        public int ROOTRECEIPTITEMNO;
   
        public int DEPOTID;				      // Αποθήκη
        public int STOCKLOTSID;			    // Κ.Α.Π. Παρτίδας   
        public int GRADEID;				      // Είδος Λιανικής
        public int COMPANYID;           // Companyid
	    public int CPERIODID;		        // Index της χρηματικής περιόδου

        public System.DateTime? TRANSDATE;          // Ημερομηνία συναλλαγής
        public System.DateTime? CURRDATE;           // Ημερομηνια εκτιμουμενης εκπνοής (αναμονη επιταγης)

        /// <summary>
        /// QENTRY and QEXIT are quantities in the unit of measure, apart from the DEBIT and CREDIT
        /// amounts; a line normally fills one side.
        /// </summary>
        public double QENTRY;			          // Ποσότητα Χρέωσης στην Μον. Μέστρησης
        public double DEBIT;			            // Ποσόν χρέωσης στο νόμισμα εγγραφής  
        public double QEXIT;			            // Ποσότητα Πίστωσης στην Μον. Μέστρησης
        public double CREDIT;			          // Ποσόν Πίστωσης στο νόμισμα εγγραφής 
        /// <summary>
        /// PRICE and TOTAL are in the entry currency, and CURRPRICE and CURRTOTAL are in the
        /// reference currency via CURREXC.
        /// </summary>
        public double PRICE;			          // Μοναδιαία Τιμή στο νόμισμα εγγραφής
        public double TOTAL;			          // Sum στο νόμισμα εγγραφής
        public double CURRPRICE;		        // Μοναδιαία Τιμή στο νόμισμα αναφοράς
        public double CURRTOTAL;		        // Sum στο νόμισμα αναφοράς
        public double CURREXC;			        // Τρέχουσα Ισοτιμία
        public double VAT;				          // ΦΠΑ στο νόμισμα εγγραφής 
        public double VATTOTAL;			        // Sum στο νόμισμα εγγραφής 

        public string DESCRIPTION;			    // Περιγραφώ
        public string CURRCODE;				      // Νόμισμα αναφορας
        public string ROOTRECEIPTNO;  	    // Αριθμός παραστατικού
    }
}
