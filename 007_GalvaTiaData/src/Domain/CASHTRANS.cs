namespace GalvaTia.Data.Domain
{
    /// <summary>
    /// Cash movement row. It carries BANKID as well as CASHID, and unlike the bank and ledger rows
    /// it has no DUEDATE.
    /// </summary>
    public class CASHTRANS
    {
        public int ACTID;             // Index του λογαριασμού
        public int BANKID;				    // Index της τράπεζας
        public int CASHID;				    // Index του ταμείου
        public int ITEMNO;            // Πάγιο 
        public int TRANSTYPE;		      // Τύπος αντικειμένου

	    /// <summary>
	    /// ROOT is 0 for an invoice, 1 for cash and 2 for bank, and it chooses what ROOTID
	    /// identifies.
	    /// </summary>
	    public int ROOT;					    // 0 : Τιμολόγιο - 1 : Ταμείο - 2 : Τράπεζα
	    public int ROOTID;					  // StockId ή CashId ή BankId
	    public int ROOTRECEIPTITEMNO;

	    public int COMPANYID;         // Companyid
	    public int CPERIODID;			    // Index της χρηματικής περιόδου

        public System.DateTime? TRANSDATE;       // Ημερομηνία συναλλαγής
        public System.DateTime? CURRDATE;        // Ημερομηνια εκτιμουμενης εκπνοής (αναμονη επιταγης)

        public double DEBIT;         // Ποσόν χρέωσης στο νόμισμα εγγραφής  
        public double CREDIT;			   // Ποσόν Πίστωσης στο νόμισμα εγγραφής 
        public double CURRDEBIT;		 // Ποσόν χρέωσης στο νόμισμα αναφοράς  
	    public double CURRCREDIT;		 // Ποσόν Πίστωσης στο νόμισμα αναφοράς 
        public double CURRPRICE;		 // Μοναδιαία Τιμή στο νόμισμα αναφοράς
        public double CURRTOTAL;	   // Sum στο νόμισμα αναφοράς
	    public double CURREXC;			 // Τρέχουσα Ισοτιμία

	    public string DESCRIPTION;			 // Περιγραφώ
	    public string CURRCODE;				 // Νόμισμα αναφοράς
	    public string CURRCODETRANS;	 // Νόμισμα συναλλαγής
	    public string ROOTRECEIPTNO;   // Αριθμός παραστατικού
    }
}
