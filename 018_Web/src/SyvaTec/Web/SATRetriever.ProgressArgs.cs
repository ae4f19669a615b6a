using System;

namespace SyvaTec.Web
{
    // The progress arguments of SATRetriever, in their own part of the class: the scraper's
    // delegates (SATScrapService, SATScraping) name them without the WebBrowser retriever.
    public partial class SATRetriever
    {
        public class CreateAdvanceArgs : EventArgs
        {
            public int initial, total;

            public CreateAdvanceArgs(int initial, int total)
            {
                this.initial = initial;
                this.total = total;
            }
        }
        public class AdvanceArgs : EventArgs
        {
            public int advance;

            public AdvanceArgs(int advance)
            {
                this.advance = advance;
            }
        }
    }
}
