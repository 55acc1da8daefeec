/*
 * Exposes a contiguous block of WPF ComponentResourceKey values, numbered 1131 through 1354, as
 * static read-only properties of the partial class CommKey. Each getter indexes the shared
 * LanguageDic with a string identical to its own property name and returns that entry. LanguageDic
 * is the only state these members share and the only source of the key objects. No key is built or
 * cached here: a caller gets whatever LanguageDic holds at the moment of the read, so LanguageDic
 * must be filled before any of these properties is first used.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        /// <summary>
        /// The first of 224 properties. The run starts at 1131 and ends at 1354, and 1354 − 1131 +
        /// 1 = 224. Every property in the run has the same shape: a get-only static property whose
        /// body indexes LanguageDic with the literal text of its own name. Reading Comm_Key1131
        /// therefore returns the entry stored under "Comm_Key1131".
        /// </summary>
        public static ComponentResourceKey Comm_Key1131
        {
            // There is only a getter, so callers cannot replace a key through CommKey itself. Any
            // change to which object a property yields has to be made to the LanguageDic entry.
            get
            {
                // The lookup runs on every read rather than once. If the entry under
                // "Comm_Key1131" is swapped in LanguageDic, the next read returns the new object.
                // Two reads give the same reference only while that entry stays unchanged.
                return LanguageDic["Comm_Key1131"];
            }
        }

        public static ComponentResourceKey Comm_Key1132
        {
            get
            {
                return LanguageDic["Comm_Key1132"];
            }
        }

        public static ComponentResourceKey Comm_Key1133
        {
            get
            {
                return LanguageDic["Comm_Key1133"];
            }
        }

        public static ComponentResourceKey Comm_Key1134
        {
            get
            {
                return LanguageDic["Comm_Key1134"];
            }
        }

        public static ComponentResourceKey Comm_Key1135
        {
            get
            {
                return LanguageDic["Comm_Key1135"];
            }
        }

        public static ComponentResourceKey Comm_Key1136
        {
            get
            {
                return LanguageDic["Comm_Key1136"];
            }
        }

        public static ComponentResourceKey Comm_Key1137
        {
            get
            {
                return LanguageDic["Comm_Key1137"];
            }
        }

        public static ComponentResourceKey Comm_Key1138
        {
            get
            {
                return LanguageDic["Comm_Key1138"];
            }
        }

        public static ComponentResourceKey Comm_Key1139
        {
            get
            {
                return LanguageDic["Comm_Key1139"];
            }
        }

        public static ComponentResourceKey Comm_Key1140
        {
            get
            {
                return LanguageDic["Comm_Key1140"];
            }
        }

        public static ComponentResourceKey Comm_Key1141
        {
            get
            {
                return LanguageDic["Comm_Key1141"];
            }
        }

        public static ComponentResourceKey Comm_Key1142
        {
            get
            {
                return LanguageDic["Comm_Key1142"];
            }
        }

        public static ComponentResourceKey Comm_Key1143
        {
            get
            {
                return LanguageDic["Comm_Key1143"];
            }
        }

        public static ComponentResourceKey Comm_Key1144
        {
            get
            {
                return LanguageDic["Comm_Key1144"];
            }
        }

        public static ComponentResourceKey Comm_Key1145
        {
            get
            {
                return LanguageDic["Comm_Key1145"];
            }
        }

        public static ComponentResourceKey Comm_Key1146
        {
            get
            {
                return LanguageDic["Comm_Key1146"];
            }
        }

        public static ComponentResourceKey Comm_Key1147
        {
            get
            {
                return LanguageDic["Comm_Key1147"];
            }
        }

        public static ComponentResourceKey Comm_Key1148
        {
            get
            {
                return LanguageDic["Comm_Key1148"];
            }
        }

        public static ComponentResourceKey Comm_Key1149
        {
            get
            {
                return LanguageDic["Comm_Key1149"];
            }
        }

        public static ComponentResourceKey Comm_Key1150
        {
            get
            {
                return LanguageDic["Comm_Key1150"];
            }
        }

        public static ComponentResourceKey Comm_Key1151
        {
            get
            {
                return LanguageDic["Comm_Key1151"];
            }
        }

        public static ComponentResourceKey Comm_Key1152
        {
            get
            {
                return LanguageDic["Comm_Key1152"];
            }
        }

        public static ComponentResourceKey Comm_Key1153
        {
            get
            {
                return LanguageDic["Comm_Key1153"];
            }
        }

        public static ComponentResourceKey Comm_Key1154
        {
            get
            {
                return LanguageDic["Comm_Key1154"];
            }
        }

        public static ComponentResourceKey Comm_Key1155
        {
            get
            {
                return LanguageDic["Comm_Key1155"];
            }
        }

        public static ComponentResourceKey Comm_Key1156
        {
            get
            {
                return LanguageDic["Comm_Key1156"];
            }
        }

        public static ComponentResourceKey Comm_Key1157
        {
            get
            {
                return LanguageDic["Comm_Key1157"];
            }
        }

        public static ComponentResourceKey Comm_Key1158
        {
            get
            {
                return LanguageDic["Comm_Key1158"];
            }
        }

        public static ComponentResourceKey Comm_Key1159
        {
            get
            {
                return LanguageDic["Comm_Key1159"];
            }
        }

        public static ComponentResourceKey Comm_Key1160
        {
            get
            {
                return LanguageDic["Comm_Key1160"];
            }
        }

        public static ComponentResourceKey Comm_Key1161
        {
            get
            {
                return LanguageDic["Comm_Key1161"];
            }
        }

        /// <summary>
        /// The string in each getter is tied to the property name only by hand. If a copied block
        /// keeps a neighbour's literal, for example a Comm_Key1162 whose getter reads
        /// "Comm_Key1161", it still compiles and silently returns the wrong entry. When adding or
        /// editing one of these, check that the name and the literal match.
        /// </summary>
        public static ComponentResourceKey Comm_Key1162
        {
            get
            {
                return LanguageDic["Comm_Key1162"];
            }
        }

        public static ComponentResourceKey Comm_Key1163
        {
            get
            {
                return LanguageDic["Comm_Key1163"];
            }
        }

        public static ComponentResourceKey Comm_Key1164
        {
            get
            {
                return LanguageDic["Comm_Key1164"];
            }
        }

        public static ComponentResourceKey Comm_Key1165
        {
            get
            {
                return LanguageDic["Comm_Key1165"];
            }
        }

        public static ComponentResourceKey Comm_Key1166
        {
            get
            {
                return LanguageDic["Comm_Key1166"];
            }
        }

        public static ComponentResourceKey Comm_Key1167
        {
            get
            {
                return LanguageDic["Comm_Key1167"];
            }
        }

        public static ComponentResourceKey Comm_Key1168
        {
            get
            {
                return LanguageDic["Comm_Key1168"];
            }
        }

        public static ComponentResourceKey Comm_Key1169
        {
            get
            {
                return LanguageDic["Comm_Key1169"];
            }
        }

        public static ComponentResourceKey Comm_Key1170
        {
            get
            {
                return LanguageDic["Comm_Key1170"];
            }
        }

        public static ComponentResourceKey Comm_Key1171
        {
            get
            {
                return LanguageDic["Comm_Key1171"];
            }
        }

        public static ComponentResourceKey Comm_Key1172
        {
            get
            {
                return LanguageDic["Comm_Key1172"];
            }
        }

        public static ComponentResourceKey Comm_Key1173
        {
            get
            {
                return LanguageDic["Comm_Key1173"];
            }
        }

        public static ComponentResourceKey Comm_Key1174
        {
            get
            {
                return LanguageDic["Comm_Key1174"];
            }
        }

        public static ComponentResourceKey Comm_Key1175
        {
            get
            {
                return LanguageDic["Comm_Key1175"];
            }
        }

        public static ComponentResourceKey Comm_Key1176
        {
            get
            {
                return LanguageDic["Comm_Key1176"];
            }
        }

        public static ComponentResourceKey Comm_Key1177
        {
            get
            {
                return LanguageDic["Comm_Key1177"];
            }
        }

        public static ComponentResourceKey Comm_Key1178
        {
            get
            {
                return LanguageDic["Comm_Key1178"];
            }
        }

        public static ComponentResourceKey Comm_Key1179
        {
            get
            {
                return LanguageDic["Comm_Key1179"];
            }
        }

        public static ComponentResourceKey Comm_Key1180
        {
            get
            {
                return LanguageDic["Comm_Key1180"];
            }
        }

        public static ComponentResourceKey Comm_Key1181
        {
            get
            {
                return LanguageDic["Comm_Key1181"];
            }
        }

        public static ComponentResourceKey Comm_Key1182
        {
            get
            {
                return LanguageDic["Comm_Key1182"];
            }
        }

        public static ComponentResourceKey Comm_Key1183
        {
            get
            {
                return LanguageDic["Comm_Key1183"];
            }
        }

        public static ComponentResourceKey Comm_Key1184
        {
            get
            {
                return LanguageDic["Comm_Key1184"];
            }
        }

        public static ComponentResourceKey Comm_Key1185
        {
            get
            {
                return LanguageDic["Comm_Key1185"];
            }
        }

        public static ComponentResourceKey Comm_Key1186
        {
            get
            {
                return LanguageDic["Comm_Key1186"];
            }
        }

        public static ComponentResourceKey Comm_Key1187
        {
            get
            {
                return LanguageDic["Comm_Key1187"];
            }
        }

        public static ComponentResourceKey Comm_Key1188
        {
            get
            {
                return LanguageDic["Comm_Key1188"];
            }
        }

        public static ComponentResourceKey Comm_Key1189
        {
            get
            {
                return LanguageDic["Comm_Key1189"];
            }
        }

        public static ComponentResourceKey Comm_Key1190
        {
            get
            {
                return LanguageDic["Comm_Key1190"];
            }
        }

        public static ComponentResourceKey Comm_Key1191
        {
            get
            {
                return LanguageDic["Comm_Key1191"];
            }
        }

        public static ComponentResourceKey Comm_Key1192
        {
            get
            {
                return LanguageDic["Comm_Key1192"];
            }
        }

        public static ComponentResourceKey Comm_Key1193
        {
            get
            {
                return LanguageDic["Comm_Key1193"];
            }
        }

        public static ComponentResourceKey Comm_Key1194
        {
            get
            {
                return LanguageDic["Comm_Key1194"];
            }
        }

        public static ComponentResourceKey Comm_Key1195
        {
            get
            {
                return LanguageDic["Comm_Key1195"];
            }
        }

        public static ComponentResourceKey Comm_Key1196
        {
            get
            {
                return LanguageDic["Comm_Key1196"];
            }
        }

        public static ComponentResourceKey Comm_Key1197
        {
            get
            {
                return LanguageDic["Comm_Key1197"];
            }
        }

        public static ComponentResourceKey Comm_Key1198
        {
            get
            {
                return LanguageDic["Comm_Key1198"];
            }
        }

        public static ComponentResourceKey Comm_Key1199
        {
            get
            {
                return LanguageDic["Comm_Key1199"];
            }
        }

        /// <summary>
        /// ComponentResourceKey is the WPF key type that identifies a resource by a target type
        /// plus a resource id. Because these are public static properties, XAML can reach one
        /// through x:Static, for example Comm_Key1200, and pass it to a resource lookup.
        /// </summary>
        public static ComponentResourceKey Comm_Key1200
        {
            get
            {
                // Because the dictionary read happens here and not in a static initializer, an
                // absent "Comm_Key1200" entry does not fail when CommKey is first touched. It
                // fails at the first read of this property, with whatever LanguageDic's indexer
                // does for an unknown key.
                return LanguageDic["Comm_Key1200"];
            }
        }

        public static ComponentResourceKey Comm_Key1201
        {
            get
            {
                return LanguageDic["Comm_Key1201"];
            }
        }

        public static ComponentResourceKey Comm_Key1202
        {
            get
            {
                return LanguageDic["Comm_Key1202"];
            }
        }

        public static ComponentResourceKey Comm_Key1203
        {
            get
            {
                return LanguageDic["Comm_Key1203"];
            }
        }

        public static ComponentResourceKey Comm_Key1204
        {
            get
            {
                return LanguageDic["Comm_Key1204"];
            }
        }

        public static ComponentResourceKey Comm_Key1205
        {
            get
            {
                return LanguageDic["Comm_Key1205"];
            }
        }

        public static ComponentResourceKey Comm_Key1206
        {
            get
            {
                return LanguageDic["Comm_Key1206"];
            }
        }

        public static ComponentResourceKey Comm_Key1207
        {
            get
            {
                return LanguageDic["Comm_Key1207"];
            }
        }

        public static ComponentResourceKey Comm_Key1208
        {
            get
            {
                return LanguageDic["Comm_Key1208"];
            }
        }

        public static ComponentResourceKey Comm_Key1209
        {
            get
            {
                return LanguageDic["Comm_Key1209"];
            }
        }

        public static ComponentResourceKey Comm_Key1210
        {
            get
            {
                return LanguageDic["Comm_Key1210"];
            }
        }

        public static ComponentResourceKey Comm_Key1211
        {
            get
            {
                return LanguageDic["Comm_Key1211"];
            }
        }

        public static ComponentResourceKey Comm_Key1212
        {
            get
            {
                return LanguageDic["Comm_Key1212"];
            }
        }

        public static ComponentResourceKey Comm_Key1213
        {
            get
            {
                return LanguageDic["Comm_Key1213"];
            }
        }

        public static ComponentResourceKey Comm_Key1214
        {
            get
            {
                return LanguageDic["Comm_Key1214"];
            }
        }

        public static ComponentResourceKey Comm_Key1215
        {
            get
            {
                return LanguageDic["Comm_Key1215"];
            }
        }

        public static ComponentResourceKey Comm_Key1216
        {
            get
            {
                return LanguageDic["Comm_Key1216"];
            }
        }

        public static ComponentResourceKey Comm_Key1217
        {
            get
            {
                return LanguageDic["Comm_Key1217"];
            }
        }

        public static ComponentResourceKey Comm_Key1218
        {
            get
            {
                return LanguageDic["Comm_Key1218"];
            }
        }

        public static ComponentResourceKey Comm_Key1219
        {
            get
            {
                return LanguageDic["Comm_Key1219"];
            }
        }

        public static ComponentResourceKey Comm_Key1220
        {
            get
            {
                return LanguageDic["Comm_Key1220"];
            }
        }

        public static ComponentResourceKey Comm_Key1221
        {
            get
            {
                return LanguageDic["Comm_Key1221"];
            }
        }

        public static ComponentResourceKey Comm_Key1222
        {
            get
            {
                return LanguageDic["Comm_Key1222"];
            }
        }

        public static ComponentResourceKey Comm_Key1223
        {
            get
            {
                return LanguageDic["Comm_Key1223"];
            }
        }

        public static ComponentResourceKey Comm_Key1224
        {
            get
            {
                return LanguageDic["Comm_Key1224"];
            }
        }

        public static ComponentResourceKey Comm_Key1225
        {
            get
            {
                return LanguageDic["Comm_Key1225"];
            }
        }

        public static ComponentResourceKey Comm_Key1226
        {
            get
            {
                return LanguageDic["Comm_Key1226"];
            }
        }

        public static ComponentResourceKey Comm_Key1227
        {
            get
            {
                return LanguageDic["Comm_Key1227"];
            }
        }

        public static ComponentResourceKey Comm_Key1228
        {
            get
            {
                return LanguageDic["Comm_Key1228"];
            }
        }

        public static ComponentResourceKey Comm_Key1229
        {
            get
            {
                return LanguageDic["Comm_Key1229"];
            }
        }

        public static ComponentResourceKey Comm_Key1230
        {
            get
            {
                return LanguageDic["Comm_Key1230"];
            }
        }

        public static ComponentResourceKey Comm_Key1231
        {
            get
            {
                return LanguageDic["Comm_Key1231"];
            }
        }

        public static ComponentResourceKey Comm_Key1232
        {
            get
            {
                return LanguageDic["Comm_Key1232"];
            }
        }

        public static ComponentResourceKey Comm_Key1233
        {
            get
            {
                return LanguageDic["Comm_Key1233"];
            }
        }

        public static ComponentResourceKey Comm_Key1234
        {
            get
            {
                return LanguageDic["Comm_Key1234"];
            }
        }

        public static ComponentResourceKey Comm_Key1235
        {
            get
            {
                return LanguageDic["Comm_Key1235"];
            }
        }

        public static ComponentResourceKey Comm_Key1236
        {
            get
            {
                return LanguageDic["Comm_Key1236"];
            }
        }

        public static ComponentResourceKey Comm_Key1237
        {
            get
            {
                return LanguageDic["Comm_Key1237"];
            }
        }

        public static ComponentResourceKey Comm_Key1238
        {
            get
            {
                return LanguageDic["Comm_Key1238"];
            }
        }

        public static ComponentResourceKey Comm_Key1239
        {
            get
            {
                return LanguageDic["Comm_Key1239"];
            }
        }

        public static ComponentResourceKey Comm_Key1240
        {
            get
            {
                return LanguageDic["Comm_Key1240"];
            }
        }

        public static ComponentResourceKey Comm_Key1241
        {
            get
            {
                return LanguageDic["Comm_Key1241"];
            }
        }

        public static ComponentResourceKey Comm_Key1242
        {
            get
            {
                return LanguageDic["Comm_Key1242"];
            }
        }

        public static ComponentResourceKey Comm_Key1243
        {
            get
            {
                return LanguageDic["Comm_Key1243"];
            }
        }

        public static ComponentResourceKey Comm_Key1244
        {
            get
            {
                return LanguageDic["Comm_Key1244"];
            }
        }

        public static ComponentResourceKey Comm_Key1245
        {
            get
            {
                return LanguageDic["Comm_Key1245"];
            }
        }

        public static ComponentResourceKey Comm_Key1246
        {
            get
            {
                return LanguageDic["Comm_Key1246"];
            }
        }

        public static ComponentResourceKey Comm_Key1247
        {
            get
            {
                return LanguageDic["Comm_Key1247"];
            }
        }

        public static ComponentResourceKey Comm_Key1248
        {
            get
            {
                return LanguageDic["Comm_Key1248"];
            }
        }

        public static ComponentResourceKey Comm_Key1249
        {
            get
            {
                return LanguageDic["Comm_Key1249"];
            }
        }

        public static ComponentResourceKey Comm_Key1250
        {
            get
            {
                return LanguageDic["Comm_Key1250"];
            }
        }

        public static ComponentResourceKey Comm_Key1251
        {
            get
            {
                return LanguageDic["Comm_Key1251"];
            }
        }

        public static ComponentResourceKey Comm_Key1252
        {
            get
            {
                return LanguageDic["Comm_Key1252"];
            }
        }

        public static ComponentResourceKey Comm_Key1253
        {
            get
            {
                return LanguageDic["Comm_Key1253"];
            }
        }

        public static ComponentResourceKey Comm_Key1254
        {
            get
            {
                return LanguageDic["Comm_Key1254"];
            }
        }

        public static ComponentResourceKey Comm_Key1255
        {
            get
            {
                return LanguageDic["Comm_Key1255"];
            }
        }

        public static ComponentResourceKey Comm_Key1256
        {
            get
            {
                return LanguageDic["Comm_Key1256"];
            }
        }

        public static ComponentResourceKey Comm_Key1257
        {
            get
            {
                return LanguageDic["Comm_Key1257"];
            }
        }

        public static ComponentResourceKey Comm_Key1258
        {
            get
            {
                return LanguageDic["Comm_Key1258"];
            }
        }

        public static ComponentResourceKey Comm_Key1259
        {
            get
            {
                return LanguageDic["Comm_Key1259"];
            }
        }

        public static ComponentResourceKey Comm_Key1260
        {
            get
            {
                return LanguageDic["Comm_Key1260"];
            }
        }

        /// <summary>
        /// Static members carry no per-instance data, so every part of the program that reads
        /// Comm_Key1261 goes through the same LanguageDic entry. Replacing that entry affects all
        /// readers at once.
        /// </summary>
        public static ComponentResourceKey Comm_Key1261
        {
            get
            {
                return LanguageDic["Comm_Key1261"];
            }
        }

        public static ComponentResourceKey Comm_Key1262
        {
            get
            {
                return LanguageDic["Comm_Key1262"];
            }
        }

        public static ComponentResourceKey Comm_Key1263
        {
            get
            {
                return LanguageDic["Comm_Key1263"];
            }
        }

        public static ComponentResourceKey Comm_Key1264
        {
            get
            {
                return LanguageDic["Comm_Key1264"];
            }
        }

        public static ComponentResourceKey Comm_Key1265
        {
            get
            {
                return LanguageDic["Comm_Key1265"];
            }
        }

        public static ComponentResourceKey Comm_Key1266
        {
            get
            {
                return LanguageDic["Comm_Key1266"];
            }
        }

        public static ComponentResourceKey Comm_Key1267
        {
            get
            {
                return LanguageDic["Comm_Key1267"];
            }
        }

        public static ComponentResourceKey Comm_Key1268
        {
            get
            {
                return LanguageDic["Comm_Key1268"];
            }
        }

        public static ComponentResourceKey Comm_Key1269
        {
            get
            {
                return LanguageDic["Comm_Key1269"];
            }
        }

        public static ComponentResourceKey Comm_Key1270
        {
            get
            {
                return LanguageDic["Comm_Key1270"];
            }
        }

        public static ComponentResourceKey Comm_Key1271
        {
            get
            {
                return LanguageDic["Comm_Key1271"];
            }
        }

        public static ComponentResourceKey Comm_Key1272
        {
            get
            {
                return LanguageDic["Comm_Key1272"];
            }
        }

        public static ComponentResourceKey Comm_Key1273
        {
            get
            {
                return LanguageDic["Comm_Key1273"];
            }
        }

        public static ComponentResourceKey Comm_Key1274
        {
            get
            {
                return LanguageDic["Comm_Key1274"];
            }
        }

        public static ComponentResourceKey Comm_Key1275
        {
            get
            {
                return LanguageDic["Comm_Key1275"];
            }
        }

        public static ComponentResourceKey Comm_Key1276
        {
            get
            {
                return LanguageDic["Comm_Key1276"];
            }
        }

        public static ComponentResourceKey Comm_Key1277
        {
            get
            {
                return LanguageDic["Comm_Key1277"];
            }
        }

        public static ComponentResourceKey Comm_Key1278
        {
            get
            {
                return LanguageDic["Comm_Key1278"];
            }
        }

        public static ComponentResourceKey Comm_Key1279
        {
            get
            {
                return LanguageDic["Comm_Key1279"];
            }
        }

        /// <summary>
        /// Numbering is dense, with no gaps from 1131 to 1354. Comm_Key1280 sits exactly 149
        /// properties after Comm_Key1131 (1280 − 1131 = 149). The number in each name follows the
        /// next one up by one, in the same order as the blocks.
        /// </summary>
        public static ComponentResourceKey Comm_Key1280
        {
            get
            {
                return LanguageDic["Comm_Key1280"];
            }
        }

        public static ComponentResourceKey Comm_Key1281
        {
            get
            {
                return LanguageDic["Comm_Key1281"];
            }
        }

        public static ComponentResourceKey Comm_Key1282
        {
            get
            {
                return LanguageDic["Comm_Key1282"];
            }
        }

        public static ComponentResourceKey Comm_Key1283
        {
            get
            {
                return LanguageDic["Comm_Key1283"];
            }
        }

        public static ComponentResourceKey Comm_Key1284
        {
            get
            {
                return LanguageDic["Comm_Key1284"];
            }
        }

        public static ComponentResourceKey Comm_Key1285
        {
            get
            {
                return LanguageDic["Comm_Key1285"];
            }
        }

        public static ComponentResourceKey Comm_Key1286
        {
            get
            {
                return LanguageDic["Comm_Key1286"];
            }
        }

        public static ComponentResourceKey Comm_Key1287
        {
            get
            {
                return LanguageDic["Comm_Key1287"];
            }
        }

        public static ComponentResourceKey Comm_Key1288
        {
            get
            {
                return LanguageDic["Comm_Key1288"];
            }
        }

        public static ComponentResourceKey Comm_Key1289
        {
            get
            {
                return LanguageDic["Comm_Key1289"];
            }
        }

        public static ComponentResourceKey Comm_Key1290
        {
            get
            {
                return LanguageDic["Comm_Key1290"];
            }
        }

        public static ComponentResourceKey Comm_Key1291
        {
            get
            {
                return LanguageDic["Comm_Key1291"];
            }
        }

        public static ComponentResourceKey Comm_Key1292
        {
            get
            {
                return LanguageDic["Comm_Key1292"];
            }
        }

        public static ComponentResourceKey Comm_Key1293
        {
            get
            {
                return LanguageDic["Comm_Key1293"];
            }
        }

        public static ComponentResourceKey Comm_Key1294
        {
            get
            {
                return LanguageDic["Comm_Key1294"];
            }
        }

        public static ComponentResourceKey Comm_Key1295
        {
            get
            {
                return LanguageDic["Comm_Key1295"];
            }
        }

        public static ComponentResourceKey Comm_Key1296
        {
            get
            {
                return LanguageDic["Comm_Key1296"];
            }
        }

        public static ComponentResourceKey Comm_Key1297
        {
            get
            {
                return LanguageDic["Comm_Key1297"];
            }
        }

        public static ComponentResourceKey Comm_Key1298
        {
            get
            {
                return LanguageDic["Comm_Key1298"];
            }
        }

        public static ComponentResourceKey Comm_Key1299
        {
            get
            {
                return LanguageDic["Comm_Key1299"];
            }
        }

        public static ComponentResourceKey Comm_Key1300
        {
            get
            {
                return LanguageDic["Comm_Key1300"];
            }
        }

        public static ComponentResourceKey Comm_Key1301
        {
            get
            {
                return LanguageDic["Comm_Key1301"];
            }
        }

        public static ComponentResourceKey Comm_Key1302
        {
            get
            {
                return LanguageDic["Comm_Key1302"];
            }
        }

        public static ComponentResourceKey Comm_Key1303
        {
            get
            {
                return LanguageDic["Comm_Key1303"];
            }
        }

        public static ComponentResourceKey Comm_Key1304
        {
            get
            {
                return LanguageDic["Comm_Key1304"];
            }
        }

        public static ComponentResourceKey Comm_Key1305
        {
            get
            {
                return LanguageDic["Comm_Key1305"];
            }
        }

        public static ComponentResourceKey Comm_Key1306
        {
            get
            {
                return LanguageDic["Comm_Key1306"];
            }
        }

        public static ComponentResourceKey Comm_Key1307
        {
            get
            {
                return LanguageDic["Comm_Key1307"];
            }
        }

        public static ComponentResourceKey Comm_Key1308
        {
            get
            {
                return LanguageDic["Comm_Key1308"];
            }
        }

        public static ComponentResourceKey Comm_Key1309
        {
            get
            {
                return LanguageDic["Comm_Key1309"];
            }
        }

        public static ComponentResourceKey Comm_Key1310
        {
            get
            {
                return LanguageDic["Comm_Key1310"];
            }
        }

        public static ComponentResourceKey Comm_Key1311
        {
            get
            {
                return LanguageDic["Comm_Key1311"];
            }
        }

        public static ComponentResourceKey Comm_Key1312
        {
            get
            {
                return LanguageDic["Comm_Key1312"];
            }
        }

        public static ComponentResourceKey Comm_Key1313
        {
            get
            {
                return LanguageDic["Comm_Key1313"];
            }
        }

        public static ComponentResourceKey Comm_Key1314
        {
            get
            {
                return LanguageDic["Comm_Key1314"];
            }
        }

        public static ComponentResourceKey Comm_Key1315
        {
            get
            {
                return LanguageDic["Comm_Key1315"];
            }
        }

        public static ComponentResourceKey Comm_Key1316
        {
            get
            {
                return LanguageDic["Comm_Key1316"];
            }
        }

        /// <summary>
        /// Adding a property to this run takes two matching edits: a block here, and an entry in
        /// LanguageDic under the identical string. With only the first, for example a new
        /// Comm_Key1355, the code compiles, but the first read reaches LanguageDic with a key it
        /// lacks.
        /// </summary>
        public static ComponentResourceKey Comm_Key1317
        {
            get
            {
                return LanguageDic["Comm_Key1317"];
            }
        }

        public static ComponentResourceKey Comm_Key1318
        {
            get
            {
                return LanguageDic["Comm_Key1318"];
            }
        }

        public static ComponentResourceKey Comm_Key1319
        {
            get
            {
                return LanguageDic["Comm_Key1319"];
            }
        }

        public static ComponentResourceKey Comm_Key1320
        {
            get
            {
                return LanguageDic["Comm_Key1320"];
            }
        }

        public static ComponentResourceKey Comm_Key1321
        {
            get
            {
                return LanguageDic["Comm_Key1321"];
            }
        }

        public static ComponentResourceKey Comm_Key1322
        {
            get
            {
                return LanguageDic["Comm_Key1322"];
            }
        }

        public static ComponentResourceKey Comm_Key1323
        {
            get
            {
                return LanguageDic["Comm_Key1323"];
            }
        }

        public static ComponentResourceKey Comm_Key1324
        {
            get
            {
                return LanguageDic["Comm_Key1324"];
            }
        }

        public static ComponentResourceKey Comm_Key1325
        {
            get
            {
                return LanguageDic["Comm_Key1325"];
            }
        }

        public static ComponentResourceKey Comm_Key1326
        {
            get
            {
                return LanguageDic["Comm_Key1326"];
            }
        }

        public static ComponentResourceKey Comm_Key1327
        {
            get
            {
                return LanguageDic["Comm_Key1327"];
            }
        }

        public static ComponentResourceKey Comm_Key1328
        {
            get
            {
                return LanguageDic["Comm_Key1328"];
            }
        }

        public static ComponentResourceKey Comm_Key1329
        {
            get
            {
                return LanguageDic["Comm_Key1329"];
            }
        }

        public static ComponentResourceKey Comm_Key1330
        {
            get
            {
                return LanguageDic["Comm_Key1330"];
            }
        }

        public static ComponentResourceKey Comm_Key1331
        {
            get
            {
                return LanguageDic["Comm_Key1331"];
            }
        }

        public static ComponentResourceKey Comm_Key1332
        {
            get
            {
                return LanguageDic["Comm_Key1332"];
            }
        }

        public static ComponentResourceKey Comm_Key1333
        {
            get
            {
                return LanguageDic["Comm_Key1333"];
            }
        }

        public static ComponentResourceKey Comm_Key1334
        {
            get
            {
                return LanguageDic["Comm_Key1334"];
            }
        }

        public static ComponentResourceKey Comm_Key1335
        {
            get
            {
                return LanguageDic["Comm_Key1335"];
            }
        }

        public static ComponentResourceKey Comm_Key1336
        {
            get
            {
                return LanguageDic["Comm_Key1336"];
            }
        }

        public static ComponentResourceKey Comm_Key1337
        {
            get
            {
                return LanguageDic["Comm_Key1337"];
            }
        }

        public static ComponentResourceKey Comm_Key1338
        {
            get
            {
                return LanguageDic["Comm_Key1338"];
            }
        }

        public static ComponentResourceKey Comm_Key1339
        {
            get
            {
                return LanguageDic["Comm_Key1339"];
            }
        }

        public static ComponentResourceKey Comm_Key1340
        {
            get
            {
                return LanguageDic["Comm_Key1340"];
            }
        }

        public static ComponentResourceKey Comm_Key1341
        {
            get
            {
                return LanguageDic["Comm_Key1341"];
            }
        }

        public static ComponentResourceKey Comm_Key1342
        {
            get
            {
                return LanguageDic["Comm_Key1342"];
            }
        }

        public static ComponentResourceKey Comm_Key1343
        {
            get
            {
                return LanguageDic["Comm_Key1343"];
            }
        }

        public static ComponentResourceKey Comm_Key1344
        {
            get
            {
                return LanguageDic["Comm_Key1344"];
            }
        }

        public static ComponentResourceKey Comm_Key1345
        {
            get
            {
                return LanguageDic["Comm_Key1345"];
            }
        }

        public static ComponentResourceKey Comm_Key1346
        {
            get
            {
                return LanguageDic["Comm_Key1346"];
            }
        }

        public static ComponentResourceKey Comm_Key1347
        {
            get
            {
                return LanguageDic["Comm_Key1347"];
            }
        }

        public static ComponentResourceKey Comm_Key1348
        {
            get
            {
                return LanguageDic["Comm_Key1348"];
            }
        }

        public static ComponentResourceKey Comm_Key1349
        {
            get
            {
                return LanguageDic["Comm_Key1349"];
            }
        }

        public static ComponentResourceKey Comm_Key1350
        {
            get
            {
                return LanguageDic["Comm_Key1350"];
            }
        }

        public static ComponentResourceKey Comm_Key1351
        {
            get
            {
                return LanguageDic["Comm_Key1351"];
            }
        }

        public static ComponentResourceKey Comm_Key1352
        {
            get
            {
                return LanguageDic["Comm_Key1352"];
            }
        }

        public static ComponentResourceKey Comm_Key1353
        {
            get
            {
                return LanguageDic["Comm_Key1353"];
            }
        }

        /// <summary>
        /// Last property of the run. Comm_Key1354 closes the range that Comm_Key1131 opens. A key
        /// continuing the sequence would be Comm_Key1355, reading "Comm_Key1355" from LanguageDic
        /// in the same way.
        /// </summary>
        public static ComponentResourceKey Comm_Key1354
        {
            get
            {
                // As in every getter above, the returned object is not copied or wrapped here. The
                // caller receives the same reference LanguageDic stores under "Comm_Key1354".
                return LanguageDic["Comm_Key1354"];
            }
        }
    }
}
