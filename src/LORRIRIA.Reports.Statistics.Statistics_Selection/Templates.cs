/*
 * Constructors of six statistics-selection templates; each only calls InitializeComponent, which
 * builds the controls declared for it so that its named elements exist.
 */
namespace LORRIRIA.Reports.Statistics.Statistics_Selection
{
    public partial class MKT
    {
        /// <summary>
        /// Named elements exist only after InitializeComponent returns, so code added here must
        /// come after the call.
        /// </summary>
        public MKT()
        {
            InitializeComponent();
        }
    }

    public partial class SterilizationTemplate
    {
        public SterilizationTemplate()
        {
            InitializeComponent();
        }
    }

    public partial class ChangeOverTimeTemplate
    {
        public ChangeOverTimeTemplate()
        {
            InitializeComponent();
        }
    }

    public partial class SingleDouble2Template
    {
        public SingleDouble2Template()
        {
            InitializeComponent();
        }
    }

    public partial class SingleDoubleTemplate
    {
        public SingleDoubleTemplate()
        {
            InitializeComponent();
        }
    }

    public partial class DoubleUnitDoubleTemplate
    {
        public DoubleUnitDoubleTemplate()
        {
            InitializeComponent();
        }
    }
}
