/*
 * Holds paging state: page size, current page number, total page count and total record count,
 * each announced through OnPropertyChanged when set. totalPage is stored rather than computed from
 * total and pageSize, so callers must keep the values consistent.
 */
namespace ElraRex.Model
{
    public class Page : BaseModel
    {
        private int _pageSize;
        public int pageSize
        {
            get { return _pageSize; }
            set { _pageSize = value;OnPropertyChanged("pageSize"); }
        }
        private int _pageNo;
        public int pageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; OnPropertyChanged("pageNo"); }
        }
        private int _totalPage;
        public int totalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("totalPage"); }
        }
        private int _total;
        public int total
        {
            get { return _total; }
            set { _total = value; OnPropertyChanged("total"); }
        }
    }
}
