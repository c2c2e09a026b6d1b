/*
 * Models a multi-output device setup. DataRange keeps an integer setting clamped to a range and
 * shows it as a decimal. CDevice holds three channel slot tables (fixed, align, dynamic), port and
 * output masks and capability flags, and three subclasses fill in limits, capabilities and 32
 * slots per table. setOutput chooses the active table and rewrites each slot's port group.
 * checkConfig then validates slots against earlier slots in the same group, and Errors and
 * Warnings summarize the active table. The database given to RuntimeDB loads the device and takes
 * a reference snapshot once, and dfltConfig, ToLocalFile and ToDsq all use it, so it must be set
 * first.
 */
using System;
using System.Drawing;


/// <summary>
/// Stores the value, min and max as raw integers. Data, Min and Max pass them through the virtual
/// convert_from and convert_to, so a subclass can change scaling and precision without changing the
/// clamping logic.
/// </summary>
public class DataRange
{
private bool m_enabled;
protected decimal m_increment;
protected int m_decimal;
protected int m_db_min;
protected int m_db_max;
protected int m_db_value;
/// <summary>
/// The value starts at min, clamped through set. Increment defaults to 1 and DecimalPlaces to 0
/// unless a subclass changes them.
/// </summary>
public DataRange( int min, int max ) {
this.Enabled = true;
this.m_increment = 1;
this.m_decimal = 0;
this.m_db_min = min;
this.m_db_max = max;
this.set( min );
}
public virtual bool Enabled {
get {
return this.m_enabled; }
set {
this.m_enabled = value; } }
public decimal Increment {
get {
return this.m_increment; } }
public int DecimalPlaces {
get {
return this.m_decimal; } }
public decimal Min {
get {
return this.convert_from( this.m_db_min ); } }
public decimal Max {
get {
return this.convert_from( this.m_db_max ); } }
public decimal Data {
get {
return this.convert_from( this.m_db_value ); }
// A decimal written here is first turned into a raw integer by convert_to and then clamped by set,
// so reading Data back can differ from what was written.
set {
this.set( this.convert_to( value ) ); } }
public virtual int get() {
return this.m_db_value; }
/// <summary>
/// Out-of-range input is clamped, not rejected. For example, with min 0 and max 10, set(-3) stores
/// 0 and set(15) stores 10.
/// </summary>
public virtual void set( int value ) {
if( value < this.m_db_min ) {
value = this.m_db_min; }
if( value > this.m_db_max ) {
value = this.m_db_max; }
this.m_db_value = value; }
/// <summary>
/// In the base class the raw value and the shown value are the same number.
/// </summary>
protected virtual decimal convert_from( int value ) {
return value; }
/// <summary>
/// decimal.ToInt32 truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2. A decimal outside
/// the int range throws OverflowException before any clamping happens.
/// </summary>
protected virtual int convert_to( decimal value ) {
return decimal.ToInt32( value ); } }

public class CDevice {
public enum TYPE {
LNB = 0x00,
SWITCH = 0x01
}

public interface IDatabase {
void configure( CDevice device );
void ToTxtFile( CDevice device, string filename );
void ToBinFile( CDevice device, string filename );
void ToDsqFile( CDevice device, string filename );
void ToLnbFile( CDevice device, string filename );
CRequest ToDsq( CDevice device, string name );
int[] ToArray();
bool compare( CDevice device, int[] refDB );
}

public OS Os;
public CDevice.TYPE Type;
public int Item;
public Image Preview;
public Image Image;
private DevInput m_wideband;
public DevOutput[] Port;
private uint m_runtimeFw;
private uint m_runtimeCfg;
private int m_diseqcMask;
private int m_outputMask;
private DataRange m_dacAttenuation;
private DataRange m_powerThreshold;
public CDevConfig Config;
public CDevChannel Channel;
public bool SupportModeDyn;
public bool SupportModeDynInde;
public bool SupportModeDynShared;
public bool SupportModeDynLegacy;
public bool SupportModeFix;
public bool SupportModeFixInde;
public bool SupportModeFixShared;
public bool SupportModeFixLegacy;
public bool SupportChain;
public bool SupportWideBand;
public bool SupportRemap;
public bool SupportDlnb;
/// <summary>
/// Snapshot of the database contents, taken the first time a non-null database is assigned through
/// RuntimeDB. dfltConfig compares against it.
/// </summary>
private int[] m_refDB;
protected int m_bwMin;
protected int m_bwMax;
protected int m_outFreqMin;
protected int m_outFreqMax;
protected CAgcCorrection m_agcCorrection;
private CFileDialog m_dialog;
private CRange m_range;
private DevInput m_quattro;
private int m_legacyMask;
private CDevice.IDatabase m_database;
private uint m_fw;
private uint m_cfg;
/// <summary>
/// RuntimeFw and RuntimeCfg are assigned through their virtual setters, so subclass overrides
/// already run here. In CDevEntropic the firmware becomes the raised minimum and the cfg is stored
/// unswapped. The limit fields stay zero until the subclass constructor body runs.
/// </summary>
public CDevice( OS os, CDevice.TYPE type, int item, uint fw, uint cfg ) {
this.m_range = null;
this.m_fw = fw;
this.m_cfg = cfg;
this.Os = os;
this.Type = type;
this.Item = item;
this.RuntimeFw = 0x00000000;
this.RuntimeCfg = cfg;
this.Channel = new CDevChannel();
this.Config = new CDevConfig(); }
public DevInput Quattro {
get {
return this.m_quattro; }
// The port map of the previous input carries over to the new one, so replacing the input object
// keeps its mapping.
set {
if( (this.m_quattro) != ( null ) ) {
value.Map = this.m_quattro.Map; }
this.m_quattro = value; } }
public DevInput Wideband {
get {
return this.m_wideband; }
set {
this.m_wideband = value; } }
public uint ProdFw {
get {
return this.m_fw; } }
public uint ProdCfg {
get {
return this.m_cfg; } }
public virtual uint RuntimeFw {
get {
return this.m_runtimeFw; }
set {
this.m_runtimeFw = value; } }
public virtual uint RuntimeCfg {
get {
return this.m_runtimeCfg; }
set {
this.m_runtimeCfg = value; } }
public int DiseqcMask {
get {
return this.m_diseqcMask; }
set {
this.m_diseqcMask = value; } }
public int OutputMask {
get {
return this.m_outputMask; }
set {
this.m_outputMask = value; } }
public CRange Range {
get {
return this.m_range; }
// The device's bandwidth, output frequency and AGC limits are copied into the range when it is
// assigned. Limits changed later are not pushed into an already assigned range.
set {
value.BandwidthMin = this.m_bwMin;
value.BandwidthMax = this.m_bwMax;
value.OutFreqMin = this.m_outFreqMin;
value.OutFreqMax = this.m_outFreqMax;
value.AgcCorrection = this.m_agcCorrection;
this.m_range = value; } }
public int LegacyMask {
get {
return this.m_legacyMask; }
// A nonzero mask clears the two top-level mode flags, and zero clears the six sub-mode flags.
// Neither branch sets any flag back to true.
set {
if( (value) != ( 0x00 ) ) {
this.SupportModeDyn = false;
this.SupportModeFix = false; }
else {
this.SupportModeDynInde = false;
this.SupportModeDynShared = false;
this.SupportModeDynLegacy = false;
this.SupportModeFixInde = false;
this.SupportModeFixShared = false;
this.SupportModeFixLegacy = false; }
this.m_legacyMask = value; } }
/// <summary>
/// Picks the slot table that matches Config.Mode. Any other mode gives null, and callers treat that
/// as having no active table.
/// </summary>
public CDevChannel.Config CurrentChannelConfig {
get {
CDevChannel.Config result;
if( (this.Config.Mode) == ( CDevChannel.MODE.FIXED ) ) {
result = this.Channel.Fixed; }
else {
if( (this.Config.Mode) == ( CDevChannel.MODE.DYNAMIC ) ) {
result = this.Channel.Dynamic; }
else {
if( (this.Config.Mode) == ( CDevChannel.MODE.ALIGN ) ) {
result = this.Channel.Align; }
else {
result = null; } } }
return result; } }
public virtual CDevice.IDatabase RuntimeDB {
set {
this.m_database = value;
// The reference snapshot is taken only while RefDB is still null, so later assignments keep the
// first database's contents as the default. configure then loads this device from the database.
if( (value) != ( null ) ) {
if( (this.RefDB) == ( null ) ) {
this.RefDB = value.ToArray(); }
value.configure( this );
if( !( value.compare( this, this.RefDB ) ) ) {
System.Console.WriteLine(); } } } }
/// <summary>
/// Minimum spacing allowed between neighboring user bands before checkConfig raises a warning: 3
/// for the ENTROPIC OS in dynamic mode, 4 for BROADCOM, and 0 otherwise, which turns the warning
/// off.
/// </summary>
public int UbGapMin {
get {
int result;
if( (this.Os) == ( OS.MXLLORNEREX ) ) {
result = 0; }
else {
if( (this.Os) == ( OS.ENTROPIC ) ) {
if( (this.Config.Mode) == ( CDevChannel.MODE.DYNAMIC ) ) {
result = 3; }
else {
result = 0; } }
else {
if( (this.Os) == ( OS.BROADCOM ) ) {
result = 4; }
else {
result = 0; } } }
return result; } }
/// <summary>
/// True when there is no active table, or when any available slot in it has an error message. Slots
/// that are not available are ignored.
/// </summary>
public bool Errors {
get {
int index;
DB_DEV_Config[] configs;
bool result;
CDevChannel.Config channel = null;
configs = null;
channel = this.CurrentChannelConfig;
if( (channel) == ( null ) ) {
result = true; }
else {
configs = channel.cfg;
result = false;
index = 0x00;
while( (index) < ( configs.Length ) ) {
if( (configs[ index ].Available) && ( (configs[ index ].Errors) != ( null ) ) ) {
result = true;
break; }
index = (int) (index) + ( 0x01 ); } }
return result; } }
/// <summary>
/// Same scan as Errors, but over warning messages.
/// </summary>
public bool Warnings {
get {
int index;
DB_DEV_Config[] configs;
bool result;
CDevChannel.Config channel = null;
configs = null;
channel = this.CurrentChannelConfig;
if( (channel) == ( null ) ) {
result = true; }
else {
configs = channel.cfg;
result = false;
index = 0x00;
while( (index) < ( configs.Length ) ) {
if( (configs[ index ].Available) && ( (configs[ index ].Warnings) != ( null ) ) ) {
result = true;
break; }
index = (int) (index) + ( 0x01 ); } }
return result; } }
public DataRange DacAttenuation {
get {
return this.m_dacAttenuation; }
set {
this.m_dacAttenuation = value; } }
public DataRange PowerThreshold {
get {
return this.m_powerThreshold; }
set {
this.m_powerThreshold = value; } }
public override string ToString() {
return Program.ProductName( this.Item ); }
public void setInput( CDevConfig.INPUT input ) {
this.Config.Input = input; }
/// <summary>
/// Sets mode and output and then regroups every slot of the resulting table. The table is read only
/// after Config.Mode is set, so a switch to align below also changes which slots are rewritten.
/// </summary>
public void setOutput( CDevChannel.MODE mode, CDevConfig.OUTPUT output ) {
int index;
DB_DEV_Config[] configs = null;
// Independent output needs more than one port, so a single-port device falls back to shared.
if( ( (output) == ( CDevConfig.OUTPUT.INDEPENDENT ) ) && ( (this.Port.Length) == ( 0x01 ) ) ) {
output = CDevConfig.OUTPUT.SHARED; }
int port;
int portIndex;
int alignIndex;
// Fixed mode becomes align as soon as any align slot is available.
if( (mode) == ( CDevChannel.MODE.FIXED ) ) {
alignIndex = 0x00;
while( (alignIndex) < ( this.Channel.Align.cfg.Length ) ) {
if( (this.Channel.Align.cfg[ alignIndex ].Available) ) {
mode = CDevChannel.MODE.ALIGN;
break; }
alignIndex = (int) (alignIndex) + ( 0x01 ); } }
this.Config.Mode = mode;
this.Config.Output = output;
int allPorts;
int remap;
int legacy;
int chained;
// Chaining, the remap option and the legacy option are enabled only in dynamic mode. In dynamic
// mode Config.Legacy and Config.Remap keep their current values.
if( (mode) == ( CDevChannel.MODE.DYNAMIC ) ) {
chained = 0x01; }
else {
chained = 0x00; }
this.Config.Chained = chained != 0x00;
this.Config.EnableLegacy = true;
if( (mode) != ( CDevChannel.MODE.DYNAMIC ) ) {
this.Config.EnableLegacy = false;
// Legacy output is only switched on when OutputMask holds more than one set bit as counted by CountBits.
if( ( (output) == ( CDevConfig.OUTPUT.LEGACY ) ) && ( (Program.CountBits( (uint) (this.OutputMask) )) > ( 0x0001 ) ) ) {
legacy = 0x0001; }
else {
legacy = 0x00000000; }
this.Config.Legacy = legacy != 0x00000000; }
if( (mode) == ( CDevChannel.MODE.DYNAMIC ) ) {
remap = 0x01; }
else {
remap = 0x00; }
this.Config.EnableRemap = remap != 0x00;
if( (mode) != ( CDevChannel.MODE.DYNAMIC ) ) {
this.Config.Remap = false; }
// allPorts is the OR of all port masks. For example, ports with masks 1, 2 and 4 give 7.
allPorts = 0x00;
portIndex = 0x00;
while( (portIndex) < ( this.Port.Length ) ) {
allPorts = (int) (allPorts) | ( this.Port[ portIndex ].Mask );
portIndex = (int) (portIndex) + ( 0x01 ); }
configs = this.CurrentChannelConfig.cfg;
index = 0x00;
while( (index) < ( configs.Length ) ) {
// Each slot keeps only the mask of the first port it overlaps. With port masks 1, 2 and 4, a group
// of 6 becomes 2.
if( (output) == ( CDevConfig.OUTPUT.INDEPENDENT ) ) {
port = 0x00;
while( (port) < ( this.Port.Length ) ) {
if( ( (configs[ index ].Group) & ( this.Port[ port ].Mask ) ) != 0x00 ) {
configs[ index ].Group = this.Port[ port ].Mask;
break; }
port = (int) (port) + ( 0x01 ); } }
else {
// Slots with group 0 stay unassigned. Every other slot is spread across all ports.
if( ( (output) == ( CDevConfig.OUTPUT.SHARED ) ) && ( (configs[ index ].Group) != ( 0x00 ) ) ) {
configs[ index ].Group = allPorts; }
else {
// Legacy output removes the LegacyMask bits from each slot's group.
if( (output) == ( CDevConfig.OUTPUT.LEGACY ) ) {
configs[ index ].Group = (int) (configs[ index ].Group) & ( (int) (~(this.LegacyMask)) ); } } }
index = (int) (index) + ( 0x01 ); } }
/// <summary>
/// Flips Config.Legacy. setRemap and setDlnb below flip their flags the same way.
/// </summary>
public void setLegacy() {
int legacy;
if( !( this.Config.Legacy ) ) {
legacy = 0x01; }
else {
legacy = 0x00000000; }
this.Config.Legacy = legacy != 0x00000000; }
public void setRemap() {
int remap;
if( !( this.Config.Remap ) ) {
remap = 0x01; }
else {
remap = 0x00000000; }
this.Config.Remap = remap != 0x00000000; }
public void setDlnb() {
int dlnb;
if( !( this.Config.Dlnb ) ) {
dlnb = 0x01; }
else {
dlnb = 0x00000000; }
this.Config.Dlnb = dlnb != 0x00000000; }
/// <summary>
/// Compares one slot only against the slots before it that share a group bit. The first problem
/// found is recorded and the method returns, so a slot ends up with one message at most.
/// </summary>
protected virtual void checkConfig( DB_DEV_Config[] cfg, int index ) {
int other;
double gap;
int userBands = 0x00;
other = 0x00;
while( (other) < ( index ) ) {
if( ( (cfg[ index ].Group) & ( cfg[ other ].Group ) ) != 0x00 ) {
// Counts earlier same-group slots that have bit 0x02 set in _Standard. It is an error when the
// current slot also has that bit and 8 or more such slots come before it.
if( ( ( (byte) (cfg[ other ]._Standard) ) & ( 0x02 ) ) != 0x00 ) {
userBands = (int) (userBands) + ( 0x01 );
if( ( ( ( (byte) (cfg[ index ]._Standard) ) & ( 0x02 ) ) != 0x00 ) && ( (userBands) >= ( 0x08 ) ) ) {
cfg[ index ].Errors = "Too many User Band configured in EN50494";
return; } }
gap = (cfg[ index ].Frequency) - ( cfg[ other ].Frequency );
if( (gap) < ( 0d ) ) {
gap = -(gap); }
// The gap is the distance between centers minus half the sum of the bandwidths. For example,
// frequencies 1250 and 1210 with bandwidths 40 and 36 give 40 - 38 = 2.
gap = (gap) - ( ( (cfg[ index ].Bandwidth) + ( cfg[ other ].Bandwidth ) ) / ( 2d ) );
int warnChannel;
// A negative gap means the bands overlap, which is an error. The message gives the other slot's
// number counted from 1.
if( (gap) < ( 0d ) ) {
int errorChannel = (int) (other) + ( 0x01 );
cfg[ index ].Errors = string.Concat( "Overlap with Channel ", Convert.ToString( errorChannel ) );
return; }
// A gap that is not negative but is below UbGapMin is only a warning. In the example, a gap of 2
// warns when UbGapMin is 3 and passes when it is 0.
if( (gap) < ( this.UbGapMin ) ) {
warnChannel = (int) (other) + ( 0x01 );
cfg[ index ].Warnings = string.Concat( "Overlap with Channel ", Convert.ToString( warnChannel ) );
return; } }
other = (int) (other) + ( 0x01 ); } }
/// <summary>
/// Rechecks every available slot that shares a group bit with the given config. Messages are
/// cleared first, so stale results do not stay behind.
/// </summary>
public void checkConfig( DB_DEV_Config config ) {
int index;
DB_DEV_Config[] configs;
CDevChannel.Config channel = null;
configs = null;
channel = this.CurrentChannelConfig;
if( (channel) == ( null ) ) {
return; }
configs = channel.cfg;
int mask;
if( (config) != ( null ) ) {
mask = config.Group; }
else {
// A null config becomes mask -1, which has all bits set, so every available slot is rechecked.
mask = -(0x01); }
int group = mask;
index = 0x00;
while( (index) < ( configs.Length ) ) {
if( (configs[ index ].Available) && ( ( (group) & ( configs[ index ].Group ) ) != 0x00 ) ) {
configs[ index ].Warnings = null;
configs[ index ].Errors = null;
this.checkConfig( configs, index ); }
index = (int) (index) + ( 0x01 ); } }
/// <summary>
/// Needs RuntimeDB to have been set, since both the database and the reference snapshot come from
/// it.
/// </summary>
public bool dfltConfig() {
return this.m_database.compare( this, this.RefDB ); }
public void ToLocalFile() {
CFileDialog.File file;
CFileDialog.EXT[] extensions = null;
CFileDialog.EXT[] choices = null;
file = null;
if( (this.m_dialog) == ( null ) ) {
this.m_dialog = new CFileDialog(); }
extensions = new CFileDialog.EXT[0x04];
extensions[ 0x00 ] = CFileDialog.EXT.TXT;
extensions[ 0x01 ] = CFileDialog.EXT.DSQ;
extensions[ 0x02 ] = CFileDialog.EXT.BIN;
extensions[ 0x03 ] = CFileDialog.EXT.LNB;
choices = extensions;
// Dropping the last entry leaves only the text, DSQ and binary formats for the dialog.
Array.Resize( ref choices, ( (choices.Length) - ( 0x01 ) ) );
file = this.m_dialog.save( "Save Configuration File", choices );
if( (file) != ( null ) ) {
// The chosen file is kept on the dialog as Previous. The write is then sent to the database method
// that matches the extension.
this.m_dialog.Previous = file;
if( (file.ext) == ( CFileDialog.EXT.TXT ) ) {
this.m_database.ToTxtFile( this, file.name ); }
else {
if( (file.ext) == ( CFileDialog.EXT.BIN ) ) {
this.m_database.ToBinFile( this, file.name ); }
else {
if( (file.ext) == ( CFileDialog.EXT.DSQ ) ) {
this.m_database.ToDsqFile( this, file.name ); }
else {
if( (file.ext) == ( CFileDialog.EXT.LNB ) ) {
this.m_database.ToLnbFile( this, file.name ); } } } } } }
/// <summary>
/// The database builds the request from the current state of this device.
/// </summary>
public virtual CRequest ToDsq( string friendlyName ) {
return this.m_database.ToDsq( this, friendlyName ); }
protected int[] RefDB {
get {
return this.m_refDB; }
set {
this.m_refDB = value; } } }

/// <summary>
/// Sets the limits and capabilities, 32 slots per channel table, and one DAC attenuation object
/// that also serves as the AGC correction used by Range.
/// </summary>
public class CDevEntropic : CDevice {
public CDevEntropic( CDevice.TYPE type, int item, uint fw, uint cfg ) : base( OS.ENTROPIC, type, item, fw, cfg ) {
int index;
int count;
ENTDacAttenuation attenuation = null;
this.m_bwMin = ( 0x0001 );
this.m_bwMax = ( 0x0040 );
this.m_outFreqMin = ( 0x03B6 );
this.m_outFreqMax = ( 0x0866 );
this.SupportModeDyn = true;
this.SupportModeDynInde = true;
this.SupportModeDynShared = true;
this.SupportModeDynLegacy = true;
this.SupportModeFix = true;
this.SupportModeFixInde = false;
this.SupportModeFixShared = false;
this.SupportModeFixLegacy = true;
this.SupportChain = true;
this.SupportWideBand = false;
this.SupportRemap = true;
this.SupportDlnb = false;
attenuation = new ENTDacAttenuation();
this.DacAttenuation = attenuation;
this.m_agcCorrection = attenuation;
count = 0x00000020;
this.Channel.Align.cfg = new DB_DEV_Config[ count ];
this.Channel.Fixed.cfg = new DB_DEV_Config[ count ];
this.Channel.Dynamic.cfg = new DB_DEV_Config[ count ];
index = 0x00;
while( (index) < ( count ) ) {
this.Channel.Align.cfg[ index ] = new DB_DEV_Config( index );
this.Channel.Fixed.cfg[ index ] = new DB_DEV_Config( index );
this.Channel.Dynamic.cfg[ index ] = new DB_DEV_Config( index );
index = (int) (index) + ( 0x01 ); } }
public override uint RuntimeFw {
get {
return base.RuntimeFw; }
set {
uint fw;
// The stored runtime firmware is never lower than the 0.0.0.7 value. Lower values are raised
// to it.
if( ( value ) > ( (Program.ToUInt32( 0x00, 0x00, 0x00, 0x07 )) ) ) {
fw = value; }
else {
fw = Program.ToUInt32( 0x00, 0x00, 0x00, 0x07 ); }
base.RuntimeFw = fw; } }
public override uint RuntimeCfg {
get {
return base.RuntimeCfg; }
set {
uint runtimeCfg;
// The value goes through CSerialize.swap only when the runtime firmware is exactly 0.0.0.13.
// RuntimeFw must therefore be set before RuntimeCfg for this to apply.
if( (this.RuntimeFw) == ( Program.ToUInt32( 0x00, 0x00, 0x00, 0x0D ) ) ) {
runtimeCfg = (uint) (CSerialize.swap( (int) (value) )); }
else {
runtimeCfg = value; }
base.RuntimeCfg = runtimeCfg; } }
public override CDevice.IDatabase RuntimeDB {
set {
int outputMask;
// The masks are saved before the base setter runs, because configure can overwrite them. For item
// 0x141F, a loaded state that is fixed, legacy off and both masks 2 is the state ToDsq writes. It
// is turned back into legacy on with the saved masks.
int diseqcMask = this.DiseqcMask;
outputMask = this.OutputMask;
base.RuntimeDB = value;
if( ( ( (this.Item) == ( 0x141F ) ) && ( (this.Config.Mode) == ( CDevChannel.MODE.FIXED ) ) ) && ( !(this.Config.Legacy) && ( ( (this.DiseqcMask) == ( 0x00000002 ) ) && ( (this.OutputMask) == ( 0x00000002 ) ) ) ) ) {
this.Config.Legacy = true;
this.DiseqcMask = diseqcMask;
this.OutputMask = outputMask; } } }
public override CRequest ToDsq( string friendlyName ) {
CRequest request = null;
int outputMask;
int diseqcMask;
bool legacy = this.Config.Legacy;
diseqcMask = this.DiseqcMask;
outputMask = this.OutputMask;
// Older runtime firmware on this item cannot do fixed plus legacy. With legacy on, the request is
// built with legacy off and both masks set to 2, and the caller's settings are restored afterwards
// so the request does not change them.
if( ( ( (this.Item) == ( 0x141F ) ) && ( (this.Config.Mode) == ( CDevChannel.MODE.FIXED ) ) ) && ( (this.Config.Legacy) && ( (this.RuntimeFw) < ( Program.ToUInt32( 0x00, 0x00, 0x00, 0x0A ) ) ) ) ) {
CPopUp.warn( "The setup option \"Static + Legacy\" is not supported by the current firmware of your device.\nOnly the Static output will work.\nPlease contact Lornerex support for the latest firmware of your device." );
this.Config.Legacy = false;
this.DiseqcMask = 0x00000002;
this.OutputMask = 0x00000002; }
// The caller's legacy flag and masks are restored whether or not they were rewritten above.
request = base.ToDsq( friendlyName );
this.Config.Legacy = legacy;
this.DiseqcMask = diseqcMask;
this.OutputMask = outputMask;
return request; }
/// <summary>
/// Runs the base checks first and stops if they found an error. A base warning can still be joined
/// by an error from the checks here.
/// </summary>
protected override void checkConfig( DB_DEV_Config[] cfg, int index ) {
int other;
int[] bandwidths = null;
base.checkConfig( cfg, index );
if( (cfg[ index ].Errors) != ( null ) ) {
return; }
// Gathers up to four distinct bandwidths from all earlier slots, whatever their group. A slot
// holding 0 counts as empty, and a fifth distinct bandwidth is not recorded.
bandwidths = new int[0x04];
other = 0x00;
while( (other) < ( index ) ) {
int slot;
slot = 0x00;
while( (slot) < ( bandwidths.Length ) ) {
if( ( (bandwidths[ slot ]) == ( cfg[ other ].Bandwidth ) ) || ( (bandwidths[ slot ]) == ( 0x00 ) ) ) {
bandwidths[ slot ] = cfg[ other ].Bandwidth;
break; }
slot = (int) (slot) + ( 0x01 ); }
if( ( (cfg[ index ].Group) & ( cfg[ other ].Group ) ) != 0x00 ) {
int delta = (cfg[ index ].Frequency) - ( cfg[ other ].Frequency );
// Same-group user band frequencies must differ by at least 34, since 0x22 is 34. For example, 1210
// and 1240 give a delta of -30, which is an error.
if( ( ( delta ) > ( -(34) ) ) && ( (delta) < ( 0x00000022 ) ) ) {
int channelNumber = (int) (other) + ( 0x01 );
cfg[ index ].Errors = string.Concat( string.Concat( "Overlap with Channel ", Convert.ToString( channelNumber ) ), " (keep at least 34MHz between 2 User Band Frequencies)" );
return; } }
other = (int) (other) + ( 0x01 ); }
// The slot passes if its bandwidth is already one of the gathered four or a slot is still empty.
// Earlier bandwidths 20, 30, 40 and 50 followed by 60 give the error.
int known = 0x00;
while( (known) < ( bandwidths.Length ) ) {
if( ( (bandwidths[ known ]) == ( cfg[ index ].Bandwidth ) ) || ( (bandwidths[ known ]) == ( 0x00 ) ) ) {
return; }
known = (int) (known) + ( 0x01 ); }
cfg[ index ].Errors = "Too many bandwidths in the configuration\n(maximum 4 different bandwidths allowed)"; } }

/// <summary>
/// Like CDevEntropic, with its own output frequency limits and DLNB support. It also adds a power
/// threshold range and uses the base validation unchanged.
/// </summary>
public class CDevBroadcom : CDevice {
public CDevBroadcom( CDevice.TYPE type, int item, uint fw, uint cfg ) : base( OS.BROADCOM, type, item, fw, cfg ) {
int index;
int count;
this.m_bwMin = ( 0x0001 );
this.m_bwMax = ( 0x0040 );
this.m_outFreqMin = ( 0x012C );
this.m_outFreqMax = ( 0x092B );
this.SupportModeDyn = true;
this.SupportModeDynInde = true;
this.SupportModeDynShared = true;
this.SupportModeDynLegacy = true;
this.SupportModeFix = true;
this.SupportModeFixInde = false;
this.SupportModeFixShared = false;
this.SupportModeFixLegacy = true;
this.SupportChain = true;
this.SupportWideBand = false;
this.SupportRemap = true;
this.SupportDlnb = true;
this.DacAttenuation = new BCMDacAttenuation();
this.PowerThreshold = new BCMPowerThreshold();
count = 0x00000020;
this.Channel.Align.cfg = new DB_DEV_Config[ count ];
this.Channel.Fixed.cfg = new DB_DEV_Config[ count ];
this.Channel.Dynamic.cfg = new DB_DEV_Config[ count ];
index = 0x00;
while( (index) < ( count ) ) {
this.Channel.Align.cfg[ index ] = new DB_DEV_Config( index );
this.Channel.Fixed.cfg[ index ] = new DB_DEV_Config( index );
this.Channel.Dynamic.cfg[ index ] = new DB_DEV_Config( index );
index = (int) (index) + ( 0x01 ); } } }

/// <summary>
/// Has a wider maximum bandwidth and no power threshold range, so PowerThreshold stays null. Its OS
/// gives a UbGapMin of 0, which turns off gap warnings.
/// </summary>
public class CDevSelnoviaLornerex : CDevice {
public CDevSelnoviaLornerex( CDevice.TYPE type, int item, uint fw, uint cfg ) : base( OS.MXLLORNEREX, type, item, fw, cfg ) {
int index;
int count;
this.m_bwMin = ( 0x0001 );
this.m_bwMax = ( 0x0050 );
this.m_outFreqMin = ( 0x0320 );
this.m_outFreqMax = ( 0x092B );
this.SupportModeDyn = true;
this.SupportModeDynInde = true;
this.SupportModeDynShared = true;
this.SupportModeDynLegacy = true;
this.SupportModeFix = true;
this.SupportModeFixInde = false;
this.SupportModeFixShared = false;
this.SupportModeFixLegacy = true;
this.SupportChain = true;
this.SupportWideBand = false;
this.SupportRemap = true;
this.SupportDlnb = true;
this.DacAttenuation = new SELNOVIADacAttenuation();
count = 0x00000020;
this.Channel.Align.cfg = new DB_DEV_Config[ count ];
this.Channel.Fixed.cfg = new DB_DEV_Config[ count ];
this.Channel.Dynamic.cfg = new DB_DEV_Config[ count ];
index = 0x00;
while( (index) < ( count ) ) {
this.Channel.Align.cfg[ index ] = new DB_DEV_Config( index );
this.Channel.Fixed.cfg[ index ] = new DB_DEV_Config( index );
this.Channel.Dynamic.cfg[ index ] = new DB_DEV_Config( index );
index = (int) (index) + ( 0x01 ); } } }
