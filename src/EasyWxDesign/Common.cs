using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xaml;
using System.Xml;

namespace EasyWxDesign
{
    /// <summary>
    /// Shared constants, resource keys and helpers used across the tool. Every member is static, so
    /// state such as PROJECT_IS_CHANGED, ConvertRatio and the revoke stack is process-wide and
    /// shared by all windows.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Each wID_ constant holds its own name, which is also the key of a localized string in
        /// the application resources. GetWord resolves a key to text, so renaming a value without
        /// renaming the resource entry makes FindResource throw at runtime.
        /// </summary>
        public const string wID_0002 = "wID_0002";//Usage
        public const string wID_0005 = "wID_0005";//Version Information
        public const string wID_0006 = "wID_0006";//New Project
        public const string wID_0007 = "wID_0007";//Open...
        public const string wID_0008 = "wID_0008";//Save
        public const string wID_0009 = "wID_0009";//Save As
        public const string wID_0011 = "wID_0011";//Export Image
        public const string wID_0012 = "wID_0012";//Export Layout
        public const string wID_0013 = "wID_0013";//Import Layout
        public const string wID_0014 = "wID_0014";//Print This...
        public const string wID_0015 = "wID_0015";//Exit
        public const string wID_1001 = "wID_1001";//Operating Mode
        public const string wID_1002 = "wID_1002";//Communication Power Mode
        public const string wID_1003 = "wID_1003";//Configure Area
        public const string wID_1004 = "wID_1004";//Recommendation...
        public const string wID_1005 = "wID_1005";//Recommend Sync Antenna
        public const string wID_1006 = "wID_1006";//Calculate Antenna Number
        public const string wID_1007 = "wID_1007";//Antenna Size
        public const string wID_1008 = "wID_1008";//Check Communicability
        public const string wID_1009 = "wID_1009";//Antenna Height
        public const string wID_1010 = "wID_1010";//Language
        public const string wID_1011 = "wID_1011";//File
        public const string wID_1012 = "wID_1012";//Optimize
        public const string wID_1013 = "wID_1013";//Manual
        public const string wID_0016 = "wID_0016";//Tool Bar
        public const string wID_0018 = "wID_0018";//Open
        public const string wID_0019 = "wID_0019";//Error Information
        public const string wID_0020 = "wID_0020";//No data
        public const string wID_0021 = "wID_0021";//No Data
        public const string wID_0022 = "wID_0022";//No Data Selected
        public const string wID_0023 = "wID_0023";//No data selected
        public const string wID_0024 = "wID_0024";//Copy
        public const string wID_0025 = "wID_0025";//Delete
        public const string wID_0027 = "wID_0027";//Enough Antenna
        public const string wID_0028 = "wID_0028";//Set sufficient
        public const string wID_0029 = "wID_0029";//Add Antenna
        public const string wID_0030 = "wID_0030";//Antenna is required.
        public const string wID_0031 = "wID_0031";//Add antenna
        public const string wID_0032 = "wID_0032";//Ratio
        public const string wID_0033 = "wID_0033";//Read image
        public const string wID_0034 = "wID_0034";//Create file...
        public const string wID_0035 = "wID_0035";//Information
        public const string wID_0036 = "wID_0036";//Number of recommending Sync Antenna
        public const string wID_0039 = "wID_0039";//Recommended result
        public const string wID_0040 = "wID_0040";//The border settings are requried.
        public const string wID_0041 = "wID_0041";//One border settings is enough.
        public const string wID_0042 = "wID_0042";//Confirmation
        /// <summary>
        /// wID_0042 and wID_9000 carry the same trailing note, but they are separate keys and may
        /// map to different resource strings.
        /// </summary>
        public const string wID_9000 = "wID_9000";//Confirmation
        public const string wID_9001 = "wID_9001";//OK
        public const string wID_9002 = "wID_9002";//Cancel
        public const string wID_9003 = "wID_9003";//Download completed.
        public const string wID_9004 = "wID_9004";//{0} does not exist.
        public const string wID_9005 = "wID_9005";//{0} will be deleted.\n{1} will be continued?
        public const string wID_9006 = "wID_9006";//The image is too large, maximum width is 10000 pixel
        public const string wID_1014 = "wID_1014";//PDF File
        public const string wID_1015 = "wID_1015";//Performance Check Report
        public const string wID_1016 = "wID_1016";//Date
        public const string wID_1017 = "wID_1017";//ID
        public const string wID_1018 = "wID_1018";//Name
        public const string wID_1019 = "wID_1019";//Node
        public const string wID_1020 = "wID_1020";//Backgrand image
        public const string wID_1021 = "wID_1021";//Outer width
        public const string wID_1022 = "wID_1022";//Outer height
        public const string wID_1023 = "wID_1023";//Operation Status
        public const string wID_1024 = "wID_1024";//Check Area
        public const string wID_1025 = "wID_1025";//Base Station
        public const string wID_1026 = "wID_1026";//Other Station
        public const string wID_1027 = "wID_1027";//Set Area
        public const string wID_1028 = "wID_1028";//Check date
        public const string wID_1029 = "wID_1029";//Check result
        public const string wID_1030 = "wID_1030";//Supplement(Cable quality is such?)
        public const string wID_1031 = "wID_1031";//Result
        public const string wID_1032 = "wID_1032";//Check list
        public const string wID_1033 = "wID_1033";//Communication
        public const string wID_1034 = "wID_1034";//Doesn't Communication
        public const string wID_1035 = "wID_1035";//Fomentation
        public const string wID_1036 = "wID_1036";//Degradation
        public const string wID_1037 = "wID_1037";//Remarks
        public const string wID_1038 = "wID_1038";//Summary communication status of other station
        public const string wID_1039 = "wID_1039";//Installation Layout Check Result
        public const string wID_1040 = "wID_1040";//Input Parameter
        public const string wID_1041 = "wID_1041";//Library version
        public const string wID_1042 = "wID_1042";//Library Information
        public const string wID_1043 = "wID_1043";//Area Rss(dBm)
        public const string wID_1044 = "wID_1044";//Distance from base station(m)
        public const string wID_1045 = "wID_1045";//Cross Area
        public const string wID_1046 = "wID_1046";//Drawing check bar
        public const string wID_1047 = "wID_1047";//Printer
        public const string wID_1048 = "wID_1048";//Open drawing file
        public const string wID_1049 = "wID_1049";//Output Check end status to CSV
        public const string wID_1050 = "wID_1050";//Save
        public const string wID_1051 = "wID_1051";//Not Use for Monitoring
        public const string wID_1052 = "wID_1052";//Not Use for Monitoring with notching
        public const string wID_1053 = "wID_1053";//Not Use for Message
        public const string wID_1054 = "wID_1054";//Not Use for Message with notching
        public const string wID_1056 = "wID_1056";//Select the file to import.
        public const string wID_1057 = "wID_1057";//Import
        public const string wID_1058 = "wID_1058";//level
        public const string wID_1059 = "wID_1059";//Display Area
        public const string wID_1060 = "wID_1060";//Change Antenna
        public const string wID_1061 = "wID_1061";//Area
        public const string wID_1062 = "wID_1062";//Mode
        public const string wID_1063 = "wID_1063";//Type
        public const string wID_1064 = "wID_1064";//Display after settings antenna is completed
        public const string wID_1065 = "wID_1065";//Level
        public const string wID_1066 = "wID_1066";//Display parameter
        public const string wID_1067 = "wID_1067";//Import antenna information from file
        public const string wID_1068 = "wID_1068";//Operation manual
        public const string wID_1069 = "wID_1069";//Classification
        public const string wID_1070 = "wID_1070";//Category
        public const string wID_1071 = "wID_1071";//Alert
        public const string wID_1072 = "wID_1072";//Changed
        public const string wID_1073 = "wID_1073";//Setting of base station is completed
        public const string wID_1074 = "wID_1074";//There is not base station in this displayed antenna setting.\nIn this case, there is not any RSS value in result.\nCheck display after settings antenna is completed
        public const string wID_1075 = "wID_1075";//Change type with change level or mode is executed
        public const string wID_1076 = "wID_1076";//Previous Area
        public const string wID_1077 = "wID_1077";//Next Area
        public const string wID_1078 = "wID_1078";//Previous Antenna
        public const string wID_1079 = "wID_1079";//Next Antenna
        public const string wID_1080 = "wID_1080";//View
        public const string wID_1081 = "wID_1081";//Text Copy
        public const string wID_1082 = "wID_1082";//I want to change the channel gap at the access point.
        public const string wID_1083 = "wID_1083";//{0}:
        public const string wID_1084 = "wID_1084";//ignore
        public const string wID_1085 = "wID_1085";//change
        public const string wID_1086 = "wID_1086";//add
        public const string wID_1087 = "wID_1087";//delete
        public const string wID_1092 = "wID_1092";//Registration copy is impossible in a reference place area.
        public const string wID_1093 = "wID_1093";//{0} is upper limit.
        public const string wID_1094 = "wID_1094";//This antenna model can not be changed because it is Pair mode.
        public const string wID_1095 = "wID_1095";//Intra deletion
        public const string wID_1096 = "wID_1096";//Intra copy
        public const string wID_1097 = "wID_1097";//Change "{0}" to "{1}" ?
        public const string wID_1098 = "wID_1098";//I want to change a level of discrimination.
        public const string wID_1099 = "wID_1099";//I want to change the antenna model to {0}.
        public const string wID_1100 = "wID_1100";//The model of {0} is similar to another model.
        public const string wID_1101 = "wID_1101";//The model for {0} have two or more models applicable.
        public const string wID_1102 = "wID_1102";//The Level Discrimination settings are same as selected models for {0}..
        public const string wID_1103 = "wID_1103";//The setting of {0} is not satisfied.
        public const string wID_1104 = "wID_1104";//({0})Limit value on transmission power on discrimination condition differs.
        public const string wID_1105 = "wID_1105";//Pair modeの設置場所を";//Please set area of Pair mode!
        public const string wID_1106 = "wID_1106";//({0})The contents set in the setting have changed.
        public const string wID_1107 = "wID_1107";//({0})Though the model is changed for the level discrimination or the operation mode, the setting state is not changed.
        public const string wID_1108 = "wID_1108";//Print file
        public const string wID_1109 = "wID_1109";//Can't output standard antenna model.
        public const string wID_1110 = "wID_1110";//Did not output.
        public const string wID_1111 = "wID_1111";//Didn't read file.
        public const string wID_1112 = "wID_1112";//{0:0.00} m exceeds the maximum distance
        public const string wID_1113 = "wID_1113";//cm * {0:0.00} cm does not exceed the minimum size
        public const string wID_1114 = "wID_1114";//Did not read file.
        public const string wID_1115 = "wID_1115";//Antenna setting is not completed.
        public const string wID_1116 = "wID_1116";//Area setting is not completed.
        public const string wID_1117 = "wID_1117";//A
        public const string wID_1118 = "wID_1118";//B
        public const string wID_1119 = "wID_1119";//×
        public const string wID_1120 = "wID_1120";//○
        public const string wID_1121 = "wID_1121";//No need
        public const string wID_1122 = "wID_1122";//{0} got wrong value {1} at {2} row.
        public const string wID_1123 = "wID_1123";//{0} got wrong value {1} at line {2}, column {3}.
        public const string wID_1124 = "wID_1124";//{0} got wrong value {1}.
        public const string wID_1125 = "wID_1125";//Invalid model name for {0}.
        public const string wID_1126 = "wID_1126";//Read settings are left and right reversed.
        public const string wID_1127 = "wID_1127";//Please set area.
        public const string wID_1128 = "wID_1128";//Can not decrease this area because lower level area exists.
        public const string wID_1129 = "wID_1129";//Can not separate this area because it is alone.
        public const string wID_1130 = "wID_1130";//Can not interchange this area because it is alone.
        public const string wID_1131 = "wID_1131";//Can not import imformation of 152 project.
        public const string wID_1132 = "wID_1132";//Resulting in shorting the communication range of the antenna, it needs to temporarily removes the antenna.
        public const string wID_1133 = "wID_1133";//Failed to remove the antenna.
        public const string wID_1134 = "wID_1134";//This antenna is sync antenna. Do you want to remove this antenna?
        public const string wID_1135 = "wID_1135";//Antenna adjustment range is exceeded.
        public const string wID_1136 = "wID_1136";//Please select an antenna if you want to adjust the antenna.
        public const string wID_1137 = "wID_1137";//This antenna is a subordinate antenna, or to adjust the settings comply with the regulations in the target vehicle, settings will also change to other subordinate antenna.
        public const string wID_1138 = "wID_1138";//Top
        public const string wID_1139 = "wID_1139";//Bottom
        public const string wID_1140 = "wID_1140";//Right end
        public const string wID_1141 = "wID_1141";//Left end
        public const string wID_1142 = "wID_1142";//Install Slantly
        public const string wID_1143 = "wID_1143";//Install Horizontally
        public const string wID_1144 = "wID_1144";//Rotate 90 Right
        public const string wID_1145 = "wID_1145";//Rotate 180
        public const string wID_1146 = "wID_1146";//Rotate 90 Left
        public const string wID_1147 = "wID_1147";//To reflect the new image, all output(changeable area, base station, prohibited area) and RSSI range are deleted!\nIs processing it continued?
        /// <summary>
        /// Keys with no trailing note still have to exist as resources if GetWord is called with
        /// them. The rotate confirmation, for example, passes wID_1409 as its third argument.
        /// </summary>
        public const string wID_1148 = "wID_1148";
        public const string wID_1149 = "wID_1149";
        public const string wID_1150 = "wID_1150";
        public const string wID_1151 = "wID_1151";
        public const string wID_1152 = "wID_1152";
        public const string wID_1088 = "wID_1088";//Status gap
        public const string wID_1089 = "wID_1089";//With base station
        public const string wID_1090 = "wID_1090";//Without base station
        public const string wID_1091 = "wID_1091";//Count
        public const string wID_1153 = "wID_1153";//Main and Sub
        public const string wID_1154 = "wID_1154";//Antenna number of Main and Sub is same.\nMain antenna was {0} and Sub antenna was {1}.
        public const string wID_1155 = "wID_1155";//Antenna number of calculated Sub antenna exceeds the number allowed to connect on the Main antenna.
        public const string wID_1156 = "wID_1156";//Model of Main-Sub antenna with the not same.
        public const string wID_1157 = "wID_1157";//Set number of all antenna to 15
        public const string wID_1158 = "wID_1158";//This antenna can not be set on standard area.
        public const string wID_1159 = "wID_1159";//{0}: Tip of RF distributor cable is not set.\nWhether setting of Pair mode{0} in consideration of guidance of ST300 is necessary, please consult in detail.
        public const string wID_1160 = "wID_1160";//Antenna setting is not completed.
        public const string wID_1161 = "wID_1161";//Area is not set.
        public const string wID_1162 = "wID_1162";//Background image setting is not completed.
        public const string wID_1163 = "wID_1163";//Set the model of ST300.
        public const string wID_1164 = "wID_1164";//Missing model setting.
        public const string wID_1165 = "wID_1165";//cm×
        public const string wID_1166 = "wID_1166";//cm
        public const string wID_1167 = "wID_1167";//dBm~&nbsp;∞
        public const string wID_1168 = "wID_1168";//Print Area";//Print Area Delimiter
        public const string wID_1169 = "wID_1169";//When antenna setting is Directivity,\nplease select "Horizontal over" to affix the antenna
        public const string wID_1170 = "wID_1170";//Scale Settings
        public const string wID_1171 = "wID_1171";//Display Scale
        public const string wID_1172 = "wID_1172";//Base Scale
        public const string wID_1173 = "wID_1173";//Change length of base scale
        public const string wID_1174 = "wID_1174";//The ratio with design missing min limit shall exceed {0}"%"%.
        public const string wID_1175 = "wID_1175";//The ratio with design missing mid limit shall exceed {0}"%"%.
        public const string wID_1176 = "wID_1176";//Missing ratio min limit
        public const string wID_1177 = "wID_1177";//Missing ratio mid limit
        public const string wID_1178 = "wID_1178";//Manual(ST100 Antenna Setting Guidance).pdf
        public const string wID_1179 = "wID_1179";//Manual(ST200 Antenna Setting Guidance).pdf
        public const string wID_1180 = "wID_1180";//Manual(ST300 Antenna Setting Guidance).pdf
        public const string wID_1181 = "wID_1181";//Manual(ST300&400 Antenna Setting Guidance).pdf
        public const string wID_1182 = "wID_1182";//Manual(ST400 Antenna Setting Guidance).pdf
        public const string wID_1183 = "wID_1183";//Long Distance
        public const string wID_1184 = "wID_1184";//Recommendation Ratio
        public const string wID_1185 = "wID_1185";//{0}indicates[operation charge table p.{1}～p.(end)].
        public const string wID_1186 = "wID_1186";//{0} indicates double cable.
        public const string wID_1187 = "wID_1187";//{0} indicates installation of base station of Main and Sub.
        public const string wID_1188 = "wID_1188";//PDF
        public const string wID_1189 = "wID_1189";//CSV
        public const string wID_1190 = "wID_1190";//Could not read the file.
        public const string wID_1191 = "wID_1191";//Shell
        public const string wID_1193 = "wID_1193";//The recommended area for ST400 does not have a base station.
        public const string wID_1195 = "wID_1195";//Antenna Model";//List_wID_1195
        public const string wID_1196 = "wID_1196";//Base Area";//List_wID_1196
        public const string wID_1197 = "wID_1197";//Opration Status";//List_wID_1197
        public const string wID_1199 = "wID_1199";//Credit
        public const string wID_1200 = "wID_1200";//Create equipment layout check result PDF 
        public const string wID_1201 = "wID_1201";//Load PDF file
        public const string wID_1202 = "wID_1202";//Outpoot(CSV)
        public const string wID_1203 = "wID_1203";//Print antenna list PDF file
        public const string wID_1204 = "wID_1204";//Export(PDF)
        public const string wID_1205 = "wID_1205";//Output Result
        public const string wID_1206 = "wID_1206";//You can not set antenna because outer of area.
        public const string wID_1207 = "wID_1207";//Because is setting difference in the send level Threshold of the base station and antenna, base stations and antenna communication will not be established. ￥rPlease consider the case of changing the setting of the base station and antenna.
        public const string wID_0043 = "wID_0043";//Supports Antenna List
        public const string wID_1211 = "wID_1211";//Corporate Design
        public const string wID_1212 = "wID_1212";//Antenna List by Area Table
        public const string wID_1213 = "wID_1213";//Antenna List Table
        public const string wID_1214 = "wID_1214";//Canvas
        public const string wID_1215 = "wID_1215";//Print By Page
        public const string wID_1216 = "wID_1216";//This drawing is not supported.
        public const string wID_1217 = "wID_1217";//Do you want to use this drawing? The earlier drawing is erased.
        public const string wID_1219 = "wID_1219";//Do you want to perform optimization calculation? Could not restore it once you implement this process.
        public const string wID_1220 = "wID_1220";//Main
        public const string wID_1221 = "wID_1221";//Sub
        public const string wID_1222 = "wID_1222";//Alone
        public const string wID_1223 = "wID_1223";//Antenna 200
        public const string wID_1224 = "wID_1224";//Antenna 150
        public const string wID_1225 = "wID_1225";//Optimzation calculation is underway.
        public const string wID_1226 = "wID_1226";//Optimization processing
        public const string wID_1227 = "wID_1227";//Optimization in progress ...
        public const string wID_1228 = "wID_1228";//End 
        public const string wID_1229 = "wID_1229";
        public const string wID_1299 = "wID_1299";//Can not create PDF file!\n\nPlease close the creation PDF file.
        public const string wID_1401 = "wID_1401";
        public const string wID_1402 = "wID_1402";
        public const string wID_1403 = "wID_1403";
        public const string wID_1404 = "wID_1404";
        public const string wID_1405 = "wID_1405";
        public const string wID_1406 = "wID_1406";
        public const string wID_1407 = "wID_1407";
        public const string wID_1408 = "wID_1408";
        public const string wID_1409 = "wID_1409";
        /// <summary>
        /// This is a global dirty flag. The rotate handlers set it to true after a successful
        /// rotation.
        /// </summary>
        public static bool PROJECT_IS_CHANGED = false;
        /// <summary>
        /// These are the names of styles and templates, looked up by key, so they must match the
        /// resource dictionary entries exactly.
        /// </summary>
        public const string SCALE_STYLE = "ScaleStyle";
        public const string AREA_TEMPLATE = "AreaTemplate";
        public const string ANTENNA_TEMPLATE = "AntennaTemplate";
        public const string ANTENNA_MOVE_TEMPLATE = "AntennaMoveTemplate";
        /// <summary>
        /// TEMP is a relative path fragment with a trailing separator. DIR_PDF and DIR_IMAGE have
        /// separators on both sides and are meant to be appended to a base directory.
        /// </summary>
        public const string TEMP = @"temp\";
        public const string DIR_PDF = @"\pdf\";
        public const string DIR_IMAGE = @"\image\";

        /// <summary>
        /// The numeric values follow declaration order starting at 0. Inserting or reordering
        /// members changes any value that has been stored or compared as an int.
        /// </summary>
        public enum AreaType : int
        {
            SR200A, 
            SR200,
            SR100,
            SR152
        }

        /// <summary>
        /// IsSR200A and CheckPairModeAntennaCount both test the same four members: Antenna200A,
        /// Sub200A, Main200A and StandAlone200A. Adding another 200A type means updating both of
        /// them.
        /// </summary>
        public enum AntennaType : int
        {
            Antenna200,
            Sub200,
            Main200,
            Sync200,
            StandAlone200,
            Sub100,
            Main100,
            StandAlone100,
            Antenna200A,
            Sub200A,
            Main200A,
            StandAlone200A,
            Sub152,
            Main152,
            StandAlone152
        }
        public enum Language : int
        {
            JP,
            EN
        }
        public enum RecommendationErr : int
        {
            OK,
            AntennaNG,
            BorderNG
        }
        /// <summary>
        /// NaN is member 0, so a default or unset PowerLvl reads as NaN rather than High.
        /// </summary>
        public enum PowerLvl : int
        {
            NaN,
            High,
            Middle,
            Low
        }
        public enum PowerSR200 : int
        {
            Max,
            High,
            Middle,
            Low
        }
        public enum PowerSR100 : int
        {
            Two,
            One,
            Zero,
            MinusOne,
            MinusTwo
        }
        public enum GetDlim : int
        {
            Default,
            UpOne,
            DownOne
        }
        public enum MicLocation : int
        {
            All,
            Top,
            Bottom,
            Right,
            Left
        }
        public const string SR152 = "SR152";
        public const string SP104R1 = "SP104R1";
        public const string ST210SR152 = "ST210SR152";
        public const string ST250SR152 = "ST250SR152";
        public const string ST510SR152 = "ST510SR152";
        public const string SR152EN = "SR152EN";
        public const string SR202 = "SR202";
        public const string SP104 = "SP104";
        public const string SR204 = "SR204";
        public const string SE200 = "SE200";
        public const string SA250 = "SA250";
        public const string SR102A = "SR102A";
        public const string ST200 = "ST200";
        public const string ST100 = "ST100";
        public const string ST400 = "ST400";
        public const string ST300 = "ST300";
        public const string SZ200 = "SZ200";
        public const string SZ100 = "SZ100";
        public const string SA001 = "SA001";
        public const string ST210 = "ST210";
        public const string ST250 = "ST250";
        public const string ST510 = "ST510";
        public const string SM405 = "SM405";
        public const string SUM = "Sum";
        public const string SR202A = "SR202A";
        public const string SR204A = "SR204A";
        public const string SE200A = "SE200A";
        public const string SA250A = "SA250A";
        public const string ST200A = "ST200A";
        public const string ST400A = "ST400A";
        public const string ST210A = "ST210A";
        public const string ST250A = "ST250A";
        public const string ST510A = "ST510A";
        public const string SM405A = "SM405A";
        public const string SZ200A = "SZ200A";
        public const string TTL = "TTL";
        public const int TABCONTROL_HEIGHT = 230;
        public const int TOOLBOX_WIDTH = 278;

        public const string SR202EN = "SR202EN";
        public const string SP104EN = "SP104EN";
        public const string SR204EN = "SR204EN";
        public const string SE200EN = "SE200EN";
        public const string SA250EN = "SA250EN";
        public const string SR102AEN = "SR102AEN";
        public const string ST200EN = "ST200EN";
        public const string ST100EN = "ST100EN";
        public const string ST400EN = "ST400EN";
        public const string ST300EN = "ST300EN";
        public const string SZ200EN = "SZ200EN";
        public const string SZ100EN = "SZ100EN";
        public const string SA001EN = "SA001EN";
        public const string ST210EN = "ST210EN";
        public const string ST250EN = "ST250EN";
        public const string ST510EN = "ST510EN";
        public const string SM405EN = "SM405EN";

        /// <summary>
        /// This is a sentinel of -1, kept outside the non-negative range of indexes and counts.
        /// </summary>
        public const int ASYNC = -1;

        /// <summary>
        /// This holds no value until something assigns it. Before that it reads as 0.0, so any
        /// division by it would yield infinity or NaN.
        /// </summary>
        public static double ConvertRatio { get; set; }
        public static Stack<RevokeModel> REVOKE_CONTROLS_STACK = new Stack<RevokeModel>();

        public static MainWnd MainWindow { get; set; }

        public const string JA_JP = "ja-JP";
        public const string EN_US = "en-US";

        /// <summary>
        /// The path is fixed once, from the current directory at the time of type initialization. A
        /// later change of working directory does not move it.
        /// </summary>
        public static string MANUAL_DIRECTORY = Environment.CurrentDirectory + @"\Manual\";

        /// <summary>
        /// The OpenType weight 900 is the heaviest standard weight, Black.
        /// </summary>
        public static FontWeight AreaFontWeight = FontWeight.FromOpenTypeWeight(900);

        public static double AreaFontSize = 13;
        
        public static Language ToolLanguage { get; set; }

        /// <summary>
        /// Only the exact, case-sensitive string "ja-JP" maps to JP. Anything else, including null
        /// and "ja", falls back to EN.
        /// </summary>
        public static Language GetLanguage(string lang)
        {
            if (lang == Common.JA_JP) 
            {
                return Language.JP;
            }
            return Language.EN;
        }

        /// <summary>
        /// FindResource throws ResourceReferenceKeyNotFoundException when the key is missing, and
        /// it needs Application.Current to exist. The result is the resource object converted to a
        /// string.
        /// </summary>
        public static string GetWord(string key)
        {
            return Application.Current.FindResource(key).ToString();
        }

        /// <summary>
        /// Reads a saved canvas. A project folder may come from someone else, so its XAML is read
        /// only when every object in it is of a type from WPF or this tool, and nothing in it calls
        /// a method (ObjectDataProvider, x:FactoryMethod, x:Arguments) or loads further markup
        /// (ResourceDictionary.Source, Frame, WebBrowser). Any other XAML throws.
        /// </summary>
        public static System.Windows.Controls.Canvas LoadCanvas(Stream stream)
        {
            var xaml = new MemoryStream();
            stream.CopyTo(xaml);
            xaml.Position = 0;
            Assembly[] allowed = { typeof(System.Windows.Controls.Canvas).Assembly, typeof(UIElement).Assembly, typeof(DependencyObject).Assembly, typeof(XamlType).Assembly, typeof(Common).Assembly };
            using (var reader = new XamlXmlReader(XmlReader.Create(xaml), System.Windows.Markup.XamlReader.GetWpfSchemaContext()))
            {
                while (reader.Read())
                {
                    Type type = reader.NodeType == XamlNodeType.StartObject ? reader.Type.UnderlyingType : null;
                    if (reader.NodeType == XamlNodeType.StartObject && (type == null || !(allowed.Contains(type.Assembly) || type.IsPrimitive || type == typeof(string))
                        || type == typeof(System.Windows.Data.ObjectDataProvider) || type == typeof(System.Windows.Controls.Frame) || type == typeof(System.Windows.Controls.WebBrowser)))
                        throw new InvalidDataException();
                    if (reader.NodeType == XamlNodeType.StartMember && (reader.Member.IsDirective && (reader.Member.Name == "FactoryMethod" || reader.Member.Name == "Arguments")
                        || reader.Member.DeclaringType?.UnderlyingType == typeof(ResourceDictionary) && reader.Member.Name == "Source"))
                        throw new InvalidDataException();
                }
            }
            xaml.Position = 0;
            return System.Windows.Markup.XamlReader.Load(xaml) as System.Windows.Controls.Canvas;
        }

        public static bool IsSR200A(AntennaType antType)
        {
            if (antType == AntennaType.Antenna200A ||
                antType == AntennaType.Sub200A ||
                antType == AntennaType.Main200A ||
                antType == AntennaType.StandAlone200A)
            {
                return true;
            }
            else{
                return false;
            }
        }

        /// <summary>
        /// Returns false once the canvas holds four or more antennas of the 200A kind, and true
        /// otherwise. An empty canvas returns true.
        /// </summary>
        public static bool CheckPairModeAntennaCount(System.Windows.Controls.Canvas canvas)
        {
            int pairAntennaCount = 0;
            // Only direct children are scanned. A ContentControl nested deeper, such as inside an
            // area's own canvas, is not counted.
            foreach (var item in canvas.Children)
            {
                // Children whose Tag is not an AntennaModel are skipped. This covers areas, the
                // scale and the image.
                if (item is System.Windows.Controls.ContentControl && 
                    (item as System.Windows.Controls.ContentControl).Tag != null)
                {
                    AntennaModel ant = (item as System.Windows.Controls.ContentControl).Tag as AntennaModel;
                    if (ant != null)
                    {
                        if (ant.AntennaType == AntennaType.Antenna200A ||
                            ant.AntennaType == AntennaType.Sub200A ||
                            ant.AntennaType == AntennaType.Main200A ||
                            ant.AntennaType == AntennaType.StandAlone200A)
                        {
                            pairAntennaCount++;
                        }
                    }
                }
            }
            // The limit is exclusive: three such antennas return true and a fourth returns false.
            if (pairAntennaCount >= 4)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Draw valid range of RSS.
        /// </summary>
        /// <param name="ctrl">Target Control</param>
        public static void Draw_Antenna_RSSI_Valid_Range(System.Windows.Controls.ContentControl ctrl)
        {

            // Range circles are drawn only when the language is Japanese. With English the method
            // returns before touching the control.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                return;
            }


            // The visual tree is assumed to be: antenna ContentControl, then an area canvas, then
            // an area ContentControl, then the drawing canvas. If the control is not placed this
            // way, a null cast makes the parent lookups throw.
            AntennaModel ant = ctrl.Tag as AntennaModel;
            System.Windows.Controls.Grid grd = (ctrl.Content as System.Windows.Controls.Grid);

            System.Windows.Controls.Canvas pcv = (ctrl.Parent as System.Windows.Controls.Canvas);
            System.Windows.Controls.ContentControl pai = (pcv.Parent as System.Windows.Controls.ContentControl);
            AreaModel area = pai.Tag as AreaModel;

            System.Windows.Controls.Canvas ccv = (pai.Parent as System.Windows.Controls.Canvas);
            // Half of the area's shorter side is the base length for the radius. For example, an
            // area of 300 x 200 gives 100.
            double basewid = pai.Height > pai.Width ? pai.Width / 2 : pai.Height / 2;

            Arithmetic arithmetic = new Arithmetic(ccv);

            System.Windows.Media.SolidColorBrush stroke = System.Windows.Media.Brushes.Black;
            // The radius is computed from the antenna and the base width. The stroke is passed by
            // reference so the calculation can also choose the outline colour, with Black as the
            // fallback.
            double wid = arithmetic.GetRSSIValidRadius(ant, basewid, ref stroke);
            bool exists = false;

            System.Windows.Shapes.Ellipse ele = null;
            // The grid's last child is treated as the range circle when it is an Ellipse, so it
            // gets reused instead of duplicated.
            if (grd.Children[grd.Children.Count - 1] is System.Windows.Shapes.Ellipse)
            {
                ele = grd.Children[grd.Children.Count - 1] as System.Windows.Shapes.Ellipse;
                exists = true;
            }
            else
            {
                ele = new System.Windows.Shapes.Ellipse();
            }

            // The diameter is twice the radius. A radius of 40 gives an 80 x 80 ellipse.
            ele.Width = wid * 2;
            ele.Height = wid * 2;
            ele.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            ele.Stroke = stroke;
            ele.StrokeDashArray = new System.Windows.Media.DoubleCollection() { 2, 2 };
            // The fill is fully transparent because alpha is 0, so only the dashed outline shows.
            // Turning off hit testing keeps clicks going to the antenna underneath.
            ele.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0xff, 0xff, 0));
            ele.IsHitTestVisible = false;

            // Negative margins let the ellipse spill outside the grid so the circle sits around
            // the antenna. For example, with a radius of 40 and a 10 x 10 grid, the margins are
            // (-35, -35, -25, -35). This overrides the zero margin set above.
            ele.Margin = new System.Windows.Thickness(-(wid - 5), -(wid - grd.ActualHeight / 2),
                - (wid + 5 - grd.ActualWidth), -(wid - 5));
            // The ellipse is appended only when it was just created. Because it is appended last,
            // it stays the last child, which the reuse check above and
            // Remove_Antenna_RSSI_Valid_Range rely on.
            if (!exists)
            {
                grd.Children.Add(ele);

            }
        }

        /// <summary>
        /// Remove RSS limit range of antenna.
        /// </summary>
        /// <param name="ctrl">Target Control</param>
        public static void Remove_Antenna_RSSI_Valid_Range(System.Windows.Controls.ContentControl ctrl)
        {
            // These parent lookups need the same tree as drawing, so a detached control throws
            // here even though only the grid is used to remove the circle.
            System.Windows.Controls.Canvas pcv = (ctrl.Parent as System.Windows.Controls.Canvas);
            System.Windows.Controls.ContentControl pai = (pcv.Parent as System.Windows.Controls.ContentControl);
            AreaModel area = pai.Tag as AreaModel;
            System.Windows.Controls.Canvas ccv = (pai.Parent as System.Windows.Controls.Canvas);

            System.Windows.Controls.Grid grd = (ctrl.Content as System.Windows.Controls.Grid);

            // Only the last child is removed, and only when it is an Ellipse. When no circle is
            // present this does nothing, so calling it twice is harmless.
            if (grd.Children[grd.Children.Count - 1] is System.Windows.Shapes.Ellipse)
            {
                grd.Children.RemoveAt(grd.Children.Count - 1);
            }
            }


    }
}
