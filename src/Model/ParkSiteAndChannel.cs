/*
 * Pairs one ParkSite with the list of its lanes; replacing channelList raises a change
 * notification, but adding to or removing from the existing List raises none.
 */
using System.Collections.Generic;

namespace ElraRex.Model
{
    public class ParkSiteAndChannel : BaseModel
    {
        private ParkSite _parkSite;
        private List<ParkChannel> _channelList;//具体的通道


        public ParkSite parkSite { get => _parkSite; set {  _parkSite = value; OnPropertyChanged("parkSite"); } }
        public List<ParkChannel> channelList { get => _channelList; set {  _channelList = value; OnPropertyChanged("channelList"); } }
    }
}
