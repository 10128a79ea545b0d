UPDATE data.db_version SET major = 4, minor = 18;
