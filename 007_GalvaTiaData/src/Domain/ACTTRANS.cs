namespace GalvaTia.Data.Domain
{
    /// <summary>
    /// Ledger entry row. Its members are public fields, not properties, so Entity Framework Core
    /// does not map this type by convention through its properties.
    /// </summary>
    public class ACTTRANS
    {
        public int        STOCKID;             // η κίνηση που προκάλεσε την Χρηματική
        public int        ACTID;               // Index του λογαριασμού
        public int        TRANSTYPE;           // Τύπος αντικειμένου
        public int        ITEMNO;              // Πάγιο ή εργαζόμενος που υποχρεώθηκε σε αυτό το έσοδο/έξοδο
        public int		  EMPLOYEEID;             // Index του εργαζόμενου

        /// <summary>
        /// ROOT chooses which table ROOTID points into: 0 for the stock line, 1 for cash, 2 for
        /// bank.
        /// </summary>
        public int        ROOT;              // 0 : Τιμολόγιο - 1 : Ταμείο - 2 : Τράπεζα
        public int        ROOTID;            // StockId ή CashId ή BankId
        /// <summary>
        /// Item number within the originating document identified by ROOTID and ROOTRECEIPTNO.
        /// </summary>
        public int        ROOTRECEIPTITEMNO;
        public int        DEPOTID;				     // Αποθήκη
	    public int        COMPANYID;           // Companyid
	    public int		  CPERIODID;	       // Index της χρηματικής περιόδου

        public System.DateTime? TRANSDATE;       // Ημερομηνία συναλλαγής
        public System.DateTime? CURRDATE;        // Ημερομηνια εκτιμουμενης εκπνοής (αναμονη επιταγης)
        public System.DateTime? DUEDATE;         // Ημερομηνια ωρίμανσης χρεώσεων

        /// <summary>
        /// DEBIT and CREDIT hold the entry-currency amounts, and the CURR fields hold the same
        /// movement in the reference currency, so the two sets should describe one entry.
        /// </summary>
        public double     DEBIT;		         // Ποσόν χρέωσης στο νόμισμα εγγραφής  
        public double     CREDIT;            // Ποσόν Πίστωσης στο νόμισμα εγγραφής 
        public double     CURRDEBIT;         // Ποσόν χρέωσης στο νόμισμα αναφοράς  
	    public double     CURRCREDIT;        // Ποσόν Πίστωσης στο νόμισμα αναφοράς 
        public double     CURRPRICE;		     // Μοναδιαία Τιμή στο νόμισμα αναφοράς
        public double     CURRTOTAL;		     // Sum στο νόμισμα αναφοράς
	    public double     CURREXC;				   // Τρέχουσα Ισοτιμία

	    public string     DESCRIPTION;				 // Περιγραφώ

	    public string     CURRCODE;					 // Νόμισμα ξένου εγγραφής
	    public string     ROOTRECEIPTNO;             // Αριθμός παραστατικού
    }
}
