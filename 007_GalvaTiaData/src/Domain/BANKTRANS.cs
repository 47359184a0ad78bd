namespace GalvaTia.Data.Domain
{
    /// <summary>
    /// Bank movement row. It has the same ROOT and ROOTID linkage as the ledger entry, plus
    /// separate reference and transaction currency codes.
    /// </summary>
    public class BANKTRANS
    {
        public int ACTID;				      // Index του λογαριασμού
        public int BANKID;            // Index της τράπεζας
        public int ITEMNO;
        public int TRANSTYPE;		      // Τύπος αντικειμένου

	

	    /// <summary>
	    /// ROOT is 0 for an invoice, 1 for cash and 2 for bank, and it tells how ROOTID is read.
	    /// </summary>
	    public int ROOT;					     // 0 : Τιμολόγιο - 1 : Ταμείο - 2 : Τράπεζα
	    public int ROOTID;				     // StockId ή CashId ή BankId
        public int ROOTRECEIPTITEMNO;

	    public int COMPANYID;           // Companyid

	    public int CPERIODID;		     // Index της χρηματικής περιόδου

        public System.DateTime? TRANSDATE;       // Ημερομηνία συναλλαγής
        public System.DateTime? CURRDATE;        // Ημερομηνια εκτιμουμενης εκπνοής (αναμονη επιταγης)
        public System.DateTime? DUEDATE;         // Ημερομηνια ωρίμανσης χρεώσεων

        public double DEBIT;         // Ποσόν χρέωσης στο νόμισμα εγγραφής  
        public double CREDIT;			   // Ποσόν Πίστωσης στο νόμισμα εγγραφής 
        public double CURRDEBIT;   	 // Ποσόν χρέωσης στο νόμισμα αναφοράς  
	    public double CURRCREDIT;		 // Ποσόν Πίστωσης στο νόμισμα αναφοράς 
        public double CURRPRICE;		 // Μοναδιαία Τιμή στο νόμισμα αναφοράς
        public double CURRTOTAL;		 // Sum στο νόμισμα αναφοράς

	    public double CURREXC;			 // Τρέχουσα Ισοτιμία

        /// <summary>
        /// CUTTOTAL is held apart from CURRTOTAL; it is neither of the other totals.
        /// </summary>
        public double CUTTOTAL;

	    public string DESCRIPTION;		 // Περιγραφώ
	    /// <summary>
	    /// CURRCODE is the reference currency, while CURRCODETRANS is the currency the movement was
	    /// made in.
	    /// </summary>
	    public string CURRCODE;			 // Νόμισμα αναφορας
	    public string CURRCODETRANS;	 // Νόμισμα συναλλαγής
	    public string ROOTRECEIPTNO;     // Αριθμός παραστατικού
    }
}
