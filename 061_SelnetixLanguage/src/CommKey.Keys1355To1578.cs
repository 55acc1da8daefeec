/*
 * Exposes a contiguous run of named WPF resource keys, Comm_Key1355 through Comm_Key1578, as
 * static read-only properties of CommKey. Each getter forwards to the shared LanguageDic lookup
 * with a string equal to its own property name and returns what that lookup yields, so LanguageDic
 * is the single state all 224 properties share. Nothing here builds, stores or validates a key;
 * the properties only turn a compile-time member name into a dictionary read, so callers can refer
 * to an entry by a checked symbol instead of a bare string. The properties impose no call order
 * among themselves, and each one reads LanguageDic at the moment it is accessed.
 */
using System.Collections.Generic;
using System.Windows;
using Selnetix.Comm;

namespace Selnetix.Language
{
	public static partial class CommKey
	{
		/// <summary>
		/// The property is static and has only a getter, so it needs no CommKey instance and no
		/// caller can assign a different key to it. Being a static property also lets XAML reach it
		/// through x:Static, for example as the key inside a DynamicResource or StaticResource
		/// reference.
		/// </summary>
		public static ComponentResourceKey Comm_Key1355
		{
			// The literal must stay character-for-character equal to the property name. Reading
			// Comm_Key1355 looks up the entry stored under "Comm_Key1355", so changing either side
			// alone would make the symbol point at a different entry, or at one that does not
			// exist.
			get { return LanguageDic["Comm_Key1355"]; }
		}

		/// <summary>
		/// Nothing is cached in a field: every read of a property such as this one calls the
		/// LanguageDic indexer again, so if the entry behind "Comm_Key1356" is replaced, the next
		/// read returns the replacement.
		/// </summary>
		public static ComponentResourceKey Comm_Key1356
		{
			// The getter adds no handling of its own for a missing entry or a null value; whatever
			// the LanguageDic indexer returns or throws reaches the caller unchanged.
			get { return LanguageDic["Comm_Key1356"]; }
		}

		public static ComponentResourceKey Comm_Key1357
		{
			get { return LanguageDic["Comm_Key1357"]; }
		}

		public static ComponentResourceKey Comm_Key1358
		{
			get { return LanguageDic["Comm_Key1358"]; }
		}

		public static ComponentResourceKey Comm_Key1359
		{
			get { return LanguageDic["Comm_Key1359"]; }
		}

		public static ComponentResourceKey Comm_Key1360
		{
			get { return LanguageDic["Comm_Key1360"]; }
		}

		public static ComponentResourceKey Comm_Key1361
		{
			get { return LanguageDic["Comm_Key1361"]; }
		}

		public static ComponentResourceKey Comm_Key1362
		{
			get { return LanguageDic["Comm_Key1362"]; }
		}

		public static ComponentResourceKey Comm_Key1363
		{
			get { return LanguageDic["Comm_Key1363"]; }
		}

		public static ComponentResourceKey Comm_Key1364
		{
			get { return LanguageDic["Comm_Key1364"]; }
		}

		public static ComponentResourceKey Comm_Key1365
		{
			get { return LanguageDic["Comm_Key1365"]; }
		}

		public static ComponentResourceKey Comm_Key1366
		{
			get { return LanguageDic["Comm_Key1366"]; }
		}

		public static ComponentResourceKey Comm_Key1367
		{
			get { return LanguageDic["Comm_Key1367"]; }
		}

		public static ComponentResourceKey Comm_Key1368
		{
			get { return LanguageDic["Comm_Key1368"]; }
		}

		public static ComponentResourceKey Comm_Key1369
		{
			get { return LanguageDic["Comm_Key1369"]; }
		}

		public static ComponentResourceKey Comm_Key1370
		{
			get { return LanguageDic["Comm_Key1370"]; }
		}

		public static ComponentResourceKey Comm_Key1371
		{
			get { return LanguageDic["Comm_Key1371"]; }
		}

		public static ComponentResourceKey Comm_Key1372
		{
			get { return LanguageDic["Comm_Key1372"]; }
		}

		public static ComponentResourceKey Comm_Key1373
		{
			get { return LanguageDic["Comm_Key1373"]; }
		}

		public static ComponentResourceKey Comm_Key1374
		{
			get { return LanguageDic["Comm_Key1374"]; }
		}

		public static ComponentResourceKey Comm_Key1375
		{
			get { return LanguageDic["Comm_Key1375"]; }
		}

		public static ComponentResourceKey Comm_Key1376
		{
			get { return LanguageDic["Comm_Key1376"]; }
		}

		public static ComponentResourceKey Comm_Key1377
		{
			get { return LanguageDic["Comm_Key1377"]; }
		}

		public static ComponentResourceKey Comm_Key1378
		{
			get { return LanguageDic["Comm_Key1378"]; }
		}

		public static ComponentResourceKey Comm_Key1379
		{
			get { return LanguageDic["Comm_Key1379"]; }
		}

		public static ComponentResourceKey Comm_Key1380
		{
			get { return LanguageDic["Comm_Key1380"]; }
		}

		public static ComponentResourceKey Comm_Key1381
		{
			get { return LanguageDic["Comm_Key1381"]; }
		}

		public static ComponentResourceKey Comm_Key1382
		{
			get { return LanguageDic["Comm_Key1382"]; }
		}

		public static ComponentResourceKey Comm_Key1383
		{
			get { return LanguageDic["Comm_Key1383"]; }
		}

		public static ComponentResourceKey Comm_Key1384
		{
			get { return LanguageDic["Comm_Key1384"]; }
		}

		public static ComponentResourceKey Comm_Key1385
		{
			get { return LanguageDic["Comm_Key1385"]; }
		}

		public static ComponentResourceKey Comm_Key1386
		{
			get { return LanguageDic["Comm_Key1386"]; }
		}

		public static ComponentResourceKey Comm_Key1387
		{
			get { return LanguageDic["Comm_Key1387"]; }
		}

		public static ComponentResourceKey Comm_Key1388
		{
			get { return LanguageDic["Comm_Key1388"]; }
		}

		public static ComponentResourceKey Comm_Key1389
		{
			get { return LanguageDic["Comm_Key1389"]; }
		}

		public static ComponentResourceKey Comm_Key1390
		{
			get { return LanguageDic["Comm_Key1390"]; }
		}

		public static ComponentResourceKey Comm_Key1391
		{
			get { return LanguageDic["Comm_Key1391"]; }
		}

		public static ComponentResourceKey Comm_Key1392
		{
			get { return LanguageDic["Comm_Key1392"]; }
		}

		public static ComponentResourceKey Comm_Key1393
		{
			get { return LanguageDic["Comm_Key1393"]; }
		}

		public static ComponentResourceKey Comm_Key1394
		{
			get { return LanguageDic["Comm_Key1394"]; }
		}

		public static ComponentResourceKey Comm_Key1395
		{
			get { return LanguageDic["Comm_Key1395"]; }
		}

		public static ComponentResourceKey Comm_Key1396
		{
			get { return LanguageDic["Comm_Key1396"]; }
		}

		public static ComponentResourceKey Comm_Key1397
		{
			get { return LanguageDic["Comm_Key1397"]; }
		}

		public static ComponentResourceKey Comm_Key1398
		{
			get { return LanguageDic["Comm_Key1398"]; }
		}

		public static ComponentResourceKey Comm_Key1399
		{
			get { return LanguageDic["Comm_Key1399"]; }
		}

		/// <summary>
		/// The number in each name is part of the lookup string, not an index. No getter computes
		/// "Comm_Key" plus a number at run time, so each literal is written out by hand, and a
		/// renumbered property needs its string edited as well.
		/// </summary>
		public static ComponentResourceKey Comm_Key1400
		{
			get { return LanguageDic["Comm_Key1400"]; }
		}

		public static ComponentResourceKey Comm_Key1401
		{
			get { return LanguageDic["Comm_Key1401"]; }
		}

		public static ComponentResourceKey Comm_Key1402
		{
			get { return LanguageDic["Comm_Key1402"]; }
		}

		public static ComponentResourceKey Comm_Key1403
		{
			get { return LanguageDic["Comm_Key1403"]; }
		}

		public static ComponentResourceKey Comm_Key1404
		{
			get { return LanguageDic["Comm_Key1404"]; }
		}

		public static ComponentResourceKey Comm_Key1405
		{
			get { return LanguageDic["Comm_Key1405"]; }
		}

		public static ComponentResourceKey Comm_Key1406
		{
			get { return LanguageDic["Comm_Key1406"]; }
		}

		public static ComponentResourceKey Comm_Key1407
		{
			get { return LanguageDic["Comm_Key1407"]; }
		}

		public static ComponentResourceKey Comm_Key1408
		{
			get { return LanguageDic["Comm_Key1408"]; }
		}

		public static ComponentResourceKey Comm_Key1409
		{
			get { return LanguageDic["Comm_Key1409"]; }
		}

		public static ComponentResourceKey Comm_Key1410
		{
			get { return LanguageDic["Comm_Key1410"]; }
		}

		public static ComponentResourceKey Comm_Key1411
		{
			get { return LanguageDic["Comm_Key1411"]; }
		}

		public static ComponentResourceKey Comm_Key1412
		{
			get { return LanguageDic["Comm_Key1412"]; }
		}

		public static ComponentResourceKey Comm_Key1413
		{
			get { return LanguageDic["Comm_Key1413"]; }
		}

		public static ComponentResourceKey Comm_Key1414
		{
			get { return LanguageDic["Comm_Key1414"]; }
		}

		public static ComponentResourceKey Comm_Key1415
		{
			get { return LanguageDic["Comm_Key1415"]; }
		}

		public static ComponentResourceKey Comm_Key1416
		{
			get { return LanguageDic["Comm_Key1416"]; }
		}

		public static ComponentResourceKey Comm_Key1417
		{
			get { return LanguageDic["Comm_Key1417"]; }
		}

		public static ComponentResourceKey Comm_Key1418
		{
			get { return LanguageDic["Comm_Key1418"]; }
		}

		public static ComponentResourceKey Comm_Key1419
		{
			get { return LanguageDic["Comm_Key1419"]; }
		}

		public static ComponentResourceKey Comm_Key1420
		{
			get { return LanguageDic["Comm_Key1420"]; }
		}

		public static ComponentResourceKey Comm_Key1421
		{
			get { return LanguageDic["Comm_Key1421"]; }
		}

		public static ComponentResourceKey Comm_Key1422
		{
			get { return LanguageDic["Comm_Key1422"]; }
		}

		public static ComponentResourceKey Comm_Key1423
		{
			get { return LanguageDic["Comm_Key1423"]; }
		}

		public static ComponentResourceKey Comm_Key1424
		{
			get { return LanguageDic["Comm_Key1424"]; }
		}

		public static ComponentResourceKey Comm_Key1425
		{
			get { return LanguageDic["Comm_Key1425"]; }
		}

		public static ComponentResourceKey Comm_Key1426
		{
			get { return LanguageDic["Comm_Key1426"]; }
		}

		public static ComponentResourceKey Comm_Key1427
		{
			get { return LanguageDic["Comm_Key1427"]; }
		}

		public static ComponentResourceKey Comm_Key1428
		{
			get { return LanguageDic["Comm_Key1428"]; }
		}

		public static ComponentResourceKey Comm_Key1429
		{
			get { return LanguageDic["Comm_Key1429"]; }
		}

		public static ComponentResourceKey Comm_Key1430
		{
			get { return LanguageDic["Comm_Key1430"]; }
		}

		public static ComponentResourceKey Comm_Key1431
		{
			get { return LanguageDic["Comm_Key1431"]; }
		}

		public static ComponentResourceKey Comm_Key1432
		{
			get { return LanguageDic["Comm_Key1432"]; }
		}

		public static ComponentResourceKey Comm_Key1433
		{
			get { return LanguageDic["Comm_Key1433"]; }
		}

		public static ComponentResourceKey Comm_Key1434
		{
			get { return LanguageDic["Comm_Key1434"]; }
		}

		public static ComponentResourceKey Comm_Key1435
		{
			get { return LanguageDic["Comm_Key1435"]; }
		}

		public static ComponentResourceKey Comm_Key1436
		{
			get { return LanguageDic["Comm_Key1436"]; }
		}

		public static ComponentResourceKey Comm_Key1437
		{
			get { return LanguageDic["Comm_Key1437"]; }
		}

		public static ComponentResourceKey Comm_Key1438
		{
			get { return LanguageDic["Comm_Key1438"]; }
		}

		public static ComponentResourceKey Comm_Key1439
		{
			get { return LanguageDic["Comm_Key1439"]; }
		}

		public static ComponentResourceKey Comm_Key1440
		{
			get { return LanguageDic["Comm_Key1440"]; }
		}

		public static ComponentResourceKey Comm_Key1441
		{
			get { return LanguageDic["Comm_Key1441"]; }
		}

		public static ComponentResourceKey Comm_Key1442
		{
			get { return LanguageDic["Comm_Key1442"]; }
		}

		public static ComponentResourceKey Comm_Key1443
		{
			get { return LanguageDic["Comm_Key1443"]; }
		}

		public static ComponentResourceKey Comm_Key1444
		{
			get { return LanguageDic["Comm_Key1444"]; }
		}

		public static ComponentResourceKey Comm_Key1445
		{
			get { return LanguageDic["Comm_Key1445"]; }
		}

		public static ComponentResourceKey Comm_Key1446
		{
			get { return LanguageDic["Comm_Key1446"]; }
		}

		public static ComponentResourceKey Comm_Key1447
		{
			get { return LanguageDic["Comm_Key1447"]; }
		}

		public static ComponentResourceKey Comm_Key1448
		{
			get { return LanguageDic["Comm_Key1448"]; }
		}

		public static ComponentResourceKey Comm_Key1449
		{
			get { return LanguageDic["Comm_Key1449"]; }
		}

		public static ComponentResourceKey Comm_Key1450
		{
			get { return LanguageDic["Comm_Key1450"]; }
		}

		public static ComponentResourceKey Comm_Key1451
		{
			get { return LanguageDic["Comm_Key1451"]; }
		}

		public static ComponentResourceKey Comm_Key1452
		{
			get { return LanguageDic["Comm_Key1452"]; }
		}

		public static ComponentResourceKey Comm_Key1453
		{
			get { return LanguageDic["Comm_Key1453"]; }
		}

		public static ComponentResourceKey Comm_Key1454
		{
			get { return LanguageDic["Comm_Key1454"]; }
		}

		public static ComponentResourceKey Comm_Key1455
		{
			get { return LanguageDic["Comm_Key1455"]; }
		}

		public static ComponentResourceKey Comm_Key1456
		{
			get { return LanguageDic["Comm_Key1456"]; }
		}

		public static ComponentResourceKey Comm_Key1457
		{
			get { return LanguageDic["Comm_Key1457"]; }
		}

		public static ComponentResourceKey Comm_Key1458
		{
			get { return LanguageDic["Comm_Key1458"]; }
		}

		public static ComponentResourceKey Comm_Key1459
		{
			get { return LanguageDic["Comm_Key1459"]; }
		}

		public static ComponentResourceKey Comm_Key1460
		{
			get { return LanguageDic["Comm_Key1460"]; }
		}

		public static ComponentResourceKey Comm_Key1461
		{
			get { return LanguageDic["Comm_Key1461"]; }
		}

		public static ComponentResourceKey Comm_Key1462
		{
			get { return LanguageDic["Comm_Key1462"]; }
		}

		public static ComponentResourceKey Comm_Key1463
		{
			get { return LanguageDic["Comm_Key1463"]; }
		}

		public static ComponentResourceKey Comm_Key1464
		{
			get { return LanguageDic["Comm_Key1464"]; }
		}

		/// <summary>
		/// The indexer's result is returned directly as the declared ComponentResourceKey. This
		/// compiles only because LanguageDic yields a ComponentResourceKey, a type derived from it,
		/// or a type that converts to it implicitly, so a change to that element type would break
		/// every getter in this run at once.
		/// </summary>
		public static ComponentResourceKey Comm_Key1465
		{
			get { return LanguageDic["Comm_Key1465"]; }
		}

		public static ComponentResourceKey Comm_Key1466
		{
			get { return LanguageDic["Comm_Key1466"]; }
		}

		public static ComponentResourceKey Comm_Key1467
		{
			get { return LanguageDic["Comm_Key1467"]; }
		}

		public static ComponentResourceKey Comm_Key1468
		{
			get { return LanguageDic["Comm_Key1468"]; }
		}

		public static ComponentResourceKey Comm_Key1469
		{
			get { return LanguageDic["Comm_Key1469"]; }
		}

		public static ComponentResourceKey Comm_Key1470
		{
			get { return LanguageDic["Comm_Key1470"]; }
		}

		public static ComponentResourceKey Comm_Key1471
		{
			get { return LanguageDic["Comm_Key1471"]; }
		}

		public static ComponentResourceKey Comm_Key1472
		{
			get { return LanguageDic["Comm_Key1472"]; }
		}

		public static ComponentResourceKey Comm_Key1473
		{
			get { return LanguageDic["Comm_Key1473"]; }
		}

		public static ComponentResourceKey Comm_Key1474
		{
			get { return LanguageDic["Comm_Key1474"]; }
		}

		public static ComponentResourceKey Comm_Key1475
		{
			get { return LanguageDic["Comm_Key1475"]; }
		}

		public static ComponentResourceKey Comm_Key1476
		{
			get { return LanguageDic["Comm_Key1476"]; }
		}

		public static ComponentResourceKey Comm_Key1477
		{
			get { return LanguageDic["Comm_Key1477"]; }
		}

		public static ComponentResourceKey Comm_Key1478
		{
			get { return LanguageDic["Comm_Key1478"]; }
		}

		public static ComponentResourceKey Comm_Key1479
		{
			get { return LanguageDic["Comm_Key1479"]; }
		}

		public static ComponentResourceKey Comm_Key1480
		{
			get { return LanguageDic["Comm_Key1480"]; }
		}

		public static ComponentResourceKey Comm_Key1481
		{
			get { return LanguageDic["Comm_Key1481"]; }
		}

		public static ComponentResourceKey Comm_Key1482
		{
			get { return LanguageDic["Comm_Key1482"]; }
		}

		public static ComponentResourceKey Comm_Key1483
		{
			get { return LanguageDic["Comm_Key1483"]; }
		}

		public static ComponentResourceKey Comm_Key1484
		{
			get { return LanguageDic["Comm_Key1484"]; }
		}

		public static ComponentResourceKey Comm_Key1485
		{
			get { return LanguageDic["Comm_Key1485"]; }
		}

		public static ComponentResourceKey Comm_Key1486
		{
			get { return LanguageDic["Comm_Key1486"]; }
		}

		public static ComponentResourceKey Comm_Key1487
		{
			get { return LanguageDic["Comm_Key1487"]; }
		}

		public static ComponentResourceKey Comm_Key1488
		{
			get { return LanguageDic["Comm_Key1488"]; }
		}

		public static ComponentResourceKey Comm_Key1489
		{
			get { return LanguageDic["Comm_Key1489"]; }
		}

		public static ComponentResourceKey Comm_Key1490
		{
			get { return LanguageDic["Comm_Key1490"]; }
		}

		public static ComponentResourceKey Comm_Key1491
		{
			get { return LanguageDic["Comm_Key1491"]; }
		}

		public static ComponentResourceKey Comm_Key1492
		{
			get { return LanguageDic["Comm_Key1492"]; }
		}

		public static ComponentResourceKey Comm_Key1493
		{
			get { return LanguageDic["Comm_Key1493"]; }
		}

		public static ComponentResourceKey Comm_Key1494
		{
			get { return LanguageDic["Comm_Key1494"]; }
		}

		public static ComponentResourceKey Comm_Key1495
		{
			get { return LanguageDic["Comm_Key1495"]; }
		}

		public static ComponentResourceKey Comm_Key1496
		{
			get { return LanguageDic["Comm_Key1496"]; }
		}

		public static ComponentResourceKey Comm_Key1497
		{
			get { return LanguageDic["Comm_Key1497"]; }
		}

		public static ComponentResourceKey Comm_Key1498
		{
			get { return LanguageDic["Comm_Key1498"]; }
		}

		public static ComponentResourceKey Comm_Key1499
		{
			get { return LanguageDic["Comm_Key1499"]; }
		}

		public static ComponentResourceKey Comm_Key1500
		{
			get { return LanguageDic["Comm_Key1500"]; }
		}

		public static ComponentResourceKey Comm_Key1501
		{
			get { return LanguageDic["Comm_Key1501"]; }
		}

		public static ComponentResourceKey Comm_Key1502
		{
			get { return LanguageDic["Comm_Key1502"]; }
		}

		public static ComponentResourceKey Comm_Key1503
		{
			get { return LanguageDic["Comm_Key1503"]; }
		}

		public static ComponentResourceKey Comm_Key1504
		{
			get { return LanguageDic["Comm_Key1504"]; }
		}

		public static ComponentResourceKey Comm_Key1505
		{
			get { return LanguageDic["Comm_Key1505"]; }
		}

		public static ComponentResourceKey Comm_Key1506
		{
			get { return LanguageDic["Comm_Key1506"]; }
		}

		public static ComponentResourceKey Comm_Key1507
		{
			get { return LanguageDic["Comm_Key1507"]; }
		}

		public static ComponentResourceKey Comm_Key1508
		{
			get { return LanguageDic["Comm_Key1508"]; }
		}

		public static ComponentResourceKey Comm_Key1509
		{
			get { return LanguageDic["Comm_Key1509"]; }
		}

		public static ComponentResourceKey Comm_Key1510
		{
			get { return LanguageDic["Comm_Key1510"]; }
		}

		public static ComponentResourceKey Comm_Key1511
		{
			get { return LanguageDic["Comm_Key1511"]; }
		}

		public static ComponentResourceKey Comm_Key1512
		{
			get { return LanguageDic["Comm_Key1512"]; }
		}

		public static ComponentResourceKey Comm_Key1513
		{
			get { return LanguageDic["Comm_Key1513"]; }
		}

		public static ComponentResourceKey Comm_Key1514
		{
			get { return LanguageDic["Comm_Key1514"]; }
		}

		public static ComponentResourceKey Comm_Key1515
		{
			get { return LanguageDic["Comm_Key1515"]; }
		}

		public static ComponentResourceKey Comm_Key1516
		{
			get { return LanguageDic["Comm_Key1516"]; }
		}

		public static ComponentResourceKey Comm_Key1517
		{
			get { return LanguageDic["Comm_Key1517"]; }
		}

		public static ComponentResourceKey Comm_Key1518
		{
			get { return LanguageDic["Comm_Key1518"]; }
		}

		public static ComponentResourceKey Comm_Key1519
		{
			get { return LanguageDic["Comm_Key1519"]; }
		}

		/// <summary>
		/// A ComponentResourceKey compares equal to another with the same TypeInTargetAssembly and
		/// ResourceId, so WPF resource lookups match on those values rather than on object
		/// identity. The instance returned here therefore need not be the same object that was used
		/// when the resource was registered.
		/// </summary>
		public static ComponentResourceKey Comm_Key1520
		{
			get { return LanguageDic["Comm_Key1520"]; }
		}

		public static ComponentResourceKey Comm_Key1521
		{
			get { return LanguageDic["Comm_Key1521"]; }
		}

		public static ComponentResourceKey Comm_Key1522
		{
			get { return LanguageDic["Comm_Key1522"]; }
		}

		public static ComponentResourceKey Comm_Key1523
		{
			get { return LanguageDic["Comm_Key1523"]; }
		}

		public static ComponentResourceKey Comm_Key1524
		{
			get { return LanguageDic["Comm_Key1524"]; }
		}

		public static ComponentResourceKey Comm_Key1525
		{
			get { return LanguageDic["Comm_Key1525"]; }
		}

		public static ComponentResourceKey Comm_Key1526
		{
			get { return LanguageDic["Comm_Key1526"]; }
		}

		public static ComponentResourceKey Comm_Key1527
		{
			get { return LanguageDic["Comm_Key1527"]; }
		}

		public static ComponentResourceKey Comm_Key1528
		{
			get { return LanguageDic["Comm_Key1528"]; }
		}

		public static ComponentResourceKey Comm_Key1529
		{
			get { return LanguageDic["Comm_Key1529"]; }
		}

		public static ComponentResourceKey Comm_Key1530
		{
			get { return LanguageDic["Comm_Key1530"]; }
		}

		public static ComponentResourceKey Comm_Key1531
		{
			get { return LanguageDic["Comm_Key1531"]; }
		}

		public static ComponentResourceKey Comm_Key1532
		{
			get { return LanguageDic["Comm_Key1532"]; }
		}

		public static ComponentResourceKey Comm_Key1533
		{
			get { return LanguageDic["Comm_Key1533"]; }
		}

		public static ComponentResourceKey Comm_Key1534
		{
			get { return LanguageDic["Comm_Key1534"]; }
		}

		public static ComponentResourceKey Comm_Key1535
		{
			get { return LanguageDic["Comm_Key1535"]; }
		}

		public static ComponentResourceKey Comm_Key1536
		{
			get { return LanguageDic["Comm_Key1536"]; }
		}

		public static ComponentResourceKey Comm_Key1537
		{
			get { return LanguageDic["Comm_Key1537"]; }
		}

		public static ComponentResourceKey Comm_Key1538
		{
			get { return LanguageDic["Comm_Key1538"]; }
		}

		public static ComponentResourceKey Comm_Key1539
		{
			get { return LanguageDic["Comm_Key1539"]; }
		}

		public static ComponentResourceKey Comm_Key1540
		{
			get { return LanguageDic["Comm_Key1540"]; }
		}

		public static ComponentResourceKey Comm_Key1541
		{
			get { return LanguageDic["Comm_Key1541"]; }
		}

		public static ComponentResourceKey Comm_Key1542
		{
			get { return LanguageDic["Comm_Key1542"]; }
		}

		public static ComponentResourceKey Comm_Key1543
		{
			get { return LanguageDic["Comm_Key1543"]; }
		}

		public static ComponentResourceKey Comm_Key1544
		{
			get { return LanguageDic["Comm_Key1544"]; }
		}

		public static ComponentResourceKey Comm_Key1545
		{
			get { return LanguageDic["Comm_Key1545"]; }
		}

		public static ComponentResourceKey Comm_Key1546
		{
			get { return LanguageDic["Comm_Key1546"]; }
		}

		public static ComponentResourceKey Comm_Key1547
		{
			get { return LanguageDic["Comm_Key1547"]; }
		}

		public static ComponentResourceKey Comm_Key1548
		{
			get { return LanguageDic["Comm_Key1548"]; }
		}

		public static ComponentResourceKey Comm_Key1549
		{
			get { return LanguageDic["Comm_Key1549"]; }
		}

		public static ComponentResourceKey Comm_Key1550
		{
			get { return LanguageDic["Comm_Key1550"]; }
		}

		public static ComponentResourceKey Comm_Key1551
		{
			get { return LanguageDic["Comm_Key1551"]; }
		}

		public static ComponentResourceKey Comm_Key1552
		{
			get { return LanguageDic["Comm_Key1552"]; }
		}

		/// <summary>
		/// Reading any of these properties before LanguageDic holds the "Comm_Key" entries cannot
		/// yield the intended key, so the code that fills LanguageDic has to run before the first
		/// access.
		/// </summary>
		public static ComponentResourceKey Comm_Key1553
		{
			get { return LanguageDic["Comm_Key1553"]; }
		}

		public static ComponentResourceKey Comm_Key1554
		{
			get { return LanguageDic["Comm_Key1554"]; }
		}

		public static ComponentResourceKey Comm_Key1555
		{
			get { return LanguageDic["Comm_Key1555"]; }
		}

		public static ComponentResourceKey Comm_Key1556
		{
			get { return LanguageDic["Comm_Key1556"]; }
		}

		public static ComponentResourceKey Comm_Key1557
		{
			get { return LanguageDic["Comm_Key1557"]; }
		}

		public static ComponentResourceKey Comm_Key1558
		{
			get { return LanguageDic["Comm_Key1558"]; }
		}

		public static ComponentResourceKey Comm_Key1559
		{
			get { return LanguageDic["Comm_Key1559"]; }
		}

		public static ComponentResourceKey Comm_Key1560
		{
			get { return LanguageDic["Comm_Key1560"]; }
		}

		public static ComponentResourceKey Comm_Key1561
		{
			get { return LanguageDic["Comm_Key1561"]; }
		}

		public static ComponentResourceKey Comm_Key1562
		{
			get { return LanguageDic["Comm_Key1562"]; }
		}

		public static ComponentResourceKey Comm_Key1563
		{
			get { return LanguageDic["Comm_Key1563"]; }
		}

		public static ComponentResourceKey Comm_Key1564
		{
			get { return LanguageDic["Comm_Key1564"]; }
		}

		public static ComponentResourceKey Comm_Key1565
		{
			get { return LanguageDic["Comm_Key1565"]; }
		}

		public static ComponentResourceKey Comm_Key1566
		{
			get { return LanguageDic["Comm_Key1566"]; }
		}

		public static ComponentResourceKey Comm_Key1567
		{
			get { return LanguageDic["Comm_Key1567"]; }
		}

		public static ComponentResourceKey Comm_Key1568
		{
			get { return LanguageDic["Comm_Key1568"]; }
		}

		public static ComponentResourceKey Comm_Key1569
		{
			get { return LanguageDic["Comm_Key1569"]; }
		}

		public static ComponentResourceKey Comm_Key1570
		{
			get { return LanguageDic["Comm_Key1570"]; }
		}

		public static ComponentResourceKey Comm_Key1571
		{
			get { return LanguageDic["Comm_Key1571"]; }
		}

		public static ComponentResourceKey Comm_Key1572
		{
			get { return LanguageDic["Comm_Key1572"]; }
		}

		public static ComponentResourceKey Comm_Key1573
		{
			get { return LanguageDic["Comm_Key1573"]; }
		}

		public static ComponentResourceKey Comm_Key1574
		{
			get { return LanguageDic["Comm_Key1574"]; }
		}

		public static ComponentResourceKey Comm_Key1575
		{
			get { return LanguageDic["Comm_Key1575"]; }
		}

		public static ComponentResourceKey Comm_Key1576
		{
			get { return LanguageDic["Comm_Key1576"]; }
		}

		public static ComponentResourceKey Comm_Key1577
		{
			get { return LanguageDic["Comm_Key1577"]; }
		}

		/// <summary>
		/// Comm_Key1578 closes the run that starts at Comm_Key1355. The numbers step by one with no
		/// gap, so a key added next in sequence would follow this same getter shape under the next
		/// number.
		/// </summary>
		public static ComponentResourceKey Comm_Key1578
		{
			get { return LanguageDic["Comm_Key1578"]; }
		}

	}
}
